/*
 * Describes the result of the player's move as one of five outcomes, plus a flag saying whether
 * the crown limit was hit. Each outcome is built by a static factory that fills only the fields
 * that outcome needs. Callers chain the If* methods. Each method checks the stored outcome type
 * and, on a match, passes the relevant fields to its callback. It then returns the same instance
 * so the next handler can be appended. So at most one outcome callback fires per instance, and
 * exactly one of IfCanAddCrowns and IfCrownLimitReached fires.
 */
using Garvotor.Sylania.ClassicMode.Core.Domain;
using Garvotor.Sylania.ClassicMode.Core.Infrastructure;
using Garvotor.Sylania.Shared.Core.Domain;
using System;

namespace Garvotor.Sylania.ClassicMode.Core.Actions.Messages
{
    public class GameAdvanced
    {
        /// <summary>
        /// Leaves every field at its default, so type reads as MyselfWonCharacter (the enum's zero
        /// value) and crownLimitReached reads as false.
        /// </summary>
        protected GameAdvanced() { }

        private GameAdvanced(Type type, 
            bool crownLimitReached)
             : this(null, null, type, null, default(Category), TimeSpan.Zero, crownLimitReached:crownLimitReached)
        { }

        private GameAdvanced(GameSummary summary, Type type, Category characterWon, TimeSpan totalDuration, 
            bool crownLimitReached)
             : this(null, summary, type, null, characterWon, totalDuration, crownLimitReached:crownLimitReached)
        { }

        private GameAdvanced(GameState state, Type type) : this(state, null, type, null, default(Category), TimeSpan.Zero, false)
        { }

        private GameAdvanced(GameState state, Type type, Category characterWon, 
            bool crownLimitReached) : this(state, null, type, null, characterWon, TimeSpan.Zero, crownLimitReached: crownLimitReached)
        { }

        private GameAdvanced(GameState state, Type type, Step nextStep, 
            bool crownLimitReached) : this(state, null, type, nextStep, default(Category), TimeSpan.Zero, crownLimitReached: crownLimitReached)
        { }

        private GameAdvanced(GameState state, Type type, Step nextStep, Category characterWon, 
            bool crownLimitReached) : this(state, null, type, nextStep, characterWon, TimeSpan.Zero, crownLimitReached:crownLimitReached)
        { }

        /// <summary>
        /// Every other constructor ends here and passes null or default for the fields its outcome
        /// lacks; for example, MyselfWonGame leaves state and nextStep null, and
        /// MyselfGuessedUnsuccessfully carries only the crown flag.
        /// </summary>
        private GameAdvanced(GameState state, GameSummary summary, Type type, Step nextStep, Category characterWon, TimeSpan totalDuration, 
            bool crownLimitReached = false)
        {
            this.state = state;
            this.summary = summary;
            this.type = type;
            this.characterWon = characterWon;
            this.totalDuration = totalDuration;
            this.nextStep = nextStep;
            this.crownLimitReached = crownLimitReached;
        }

        /// <summary>
        /// Being private, the outcome type is visible to callers only through which If* callback
        /// runs.
        /// </summary>
        private enum Type {
            MyselfWonCharacter, MyselfWonGame, MyselfAdvances, MyselfWonThirdCharacterInFirstTurn, MyselfGuessedUnsuccessfully
        }

        private readonly GameState state;
        private readonly GameSummary summary;
        private readonly Step nextStep;
        private readonly Category characterWon;
        private readonly TimeSpan totalDuration;
        private readonly Type type;
        private readonly bool crownLimitReached;

        public static GameAdvanced MyselfAdvances(GameState state, Step nextStep, bool crownLimitReached=false) {
            return new GameAdvanced(state, Type.MyselfAdvances, nextStep, crownLimitReached);
        }

        public static GameAdvanced MyselfWonCharacter(GameState state, Step nextStep, Category characterWon, 
            bool crownLimitReached = false)
        {
            return new GameAdvanced(state, Type.MyselfWonCharacter, nextStep, characterWon, crownLimitReached);
        }

        /// <summary>
        /// No next step is stored for this outcome, so its callback receives only the state and the
        /// won category.
        /// </summary>
        public static GameAdvanced MyselfWonThirdCharacterInFirstTurn(GameState state, Category characterWon, 
            bool crownLimitReached = false)
        {
            return new GameAdvanced(state, Type.MyselfWonThirdCharacterInFirstTurn, characterWon, crownLimitReached);
        }

        /// <summary>
        /// Carries the summary and the total duration instead of a GameState; state and nextStep
        /// stay null.
        /// </summary>
        public static GameAdvanced MyselfWonGame(GameSummary summary, Category category, TimeSpan totalDuration, 
            bool crownLimitReached = false)
        {
            return new GameAdvanced(summary, Type.MyselfWonGame, category, totalDuration, crownLimitReached);
        }

        public static GameAdvanced MyselfGuessedUnsuccessfully(
            bool crownLimitReached = false)
        {
            return new GameAdvanced(Type.MyselfGuessedUnsuccessfully, crownLimitReached);
        }

        public GameAdvanced IfMyselfWonCharacter(Action<GameState, Category, Step> doSomething) {
            if (type == Type.MyselfWonCharacter)
                doSomething(state, characterWon, nextStep);
            return this;
        }

        /// <summary>
        /// Drops the duration and forwards to the two-argument overload, so both overloads share
        /// one type check.
        /// </summary>
        public GameAdvanced IfMyselfWonGame(Action<GameSummary> doSomething) {
            return IfMyselfWonGame((theSummary, _) => doSomething(theSummary));
        }

        public GameAdvanced IfMyselfWonGame(Action<GameSummary, TimeSpan> doSomething)
        {
            if (type == Type.MyselfWonGame)
                doSomething(summary, totalDuration);
            return this;
        }

        public GameAdvanced IfMyselfWonThirdCharacterInFirstTurn(Action<GameState, Category> doSomething) {
            if (type == Type.MyselfWonThirdCharacterInFirstTurn)
                doSomething(state, characterWon);
            return this;
        }

        public GameAdvanced IfMyselfAdvances(Action<GameState, Step> doSomething) {
            if (type == Type.MyselfAdvances)
                doSomething(state, nextStep);
            return this;
        }

        public GameAdvanced IfMyselfGuessedUnsuccessfully(Action doSomething) {
            if (type == Type.MyselfGuessedUnsuccessfully) {
                doSomething();
            }

            return this;
        }

        /// <summary>
        /// Runs when crownLimitReached is false. It does not depend on the outcome type, so it can
        /// be chained alongside any outcome handler.
        /// </summary>
        public GameAdvanced IfCanAddCrowns(Action doSomething) {
            if (!crownLimitReached) {
                doSomething();
            }
            return this;
        }

        /// <summary>
        /// The complement of IfCanAddCrowns: for any instance, exactly one of the two runs.
        /// </summary>
        public GameAdvanced IfCrownLimitReached(Action doSomething) {
            if (crownLimitReached) {
                doSomething();
            }
            return this;
        }

    }
}
