/*
 * Implements BattleGateway in memory for the battle tests. Each call records what it was given and
 * returns at once. Every game it returns comes from Battle: id 77, ACTIVE, empty teams, and
 * whatever NewRating holds when that call runs. A test must therefore set NewRating before the
 * call whose result it wants rated. RetrieveGame completes without a value, and StartStreak
 * records nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.BattleMode.Core.Domain;
using Garvotor.Sylania.BattleMode.Shared;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.Shared.Core.Domain;
using Functional.Maybe;
using UniRx;

namespace Tests.Battle
{
    /// <summary>
    /// The battle server, held in memory: it records the duels started, the answers sent and the rewards claimed.
    /// </summary>
    internal class BattleServer : BattleGateway
    {
        /// <summary>
        /// One "language mode" string for each StartGame call.
        /// </summary>
        public readonly List<string> Started = new List<string>();
        /// <summary>
        /// One line for each UpdateGame call: mode, category, language, then each answer as
        /// questionId:answerIndex:isCorrect.
        /// </summary>
        public readonly List<string> Sent = new List<string>();
        public readonly List<BattleMatchMode> Finished = new List<BattleMatchMode>();
        public Maybe<BattlePlayerEloRating> NewRating = Maybe<BattlePlayerEloRating>.Nothing;

        public UniRx.IObservable<BattleGame> UpdateGame(BattleMatchMode battleMode, Category category, string language,
            List<BattleAnswer> answers, List<ConsumableUsed> consumables)
        {
            Sent.Add(battleMode + " " + category + " " + language + " " + string.Join(" ", answers.Select(answer =>
                answer.QuestionId + ":" + answer.AnswerIndex + ":" + answer.IsCorrect).ToArray()));
            return Observable.Return(Battle(battleMode));
        }

        public UniRx.IObservable<BattleGame> StartGame(string languageCode, string battleMode)
        {
            Started.Add(languageCode + " " + battleMode);
            // Always builds a DUEL game, whatever battleMode string it was given.
            return Observable.Return(Battle(BattleMatchMode.DUEL));
        }

        public UniRx.IObservable<Unit> FinishReward(BattleMatchMode battleMode)
        {
            Finished.Add(battleMode);
            return Observable.ReturnUnit();
        }

        public UniRx.IObservable<Unit> StartStreak(BattleMatchMode battleMode, Category category) => Observable.ReturnUnit();
        public UniRx.IObservable<Maybe<BattleGame>> RetrieveGame(BattleMatchMode battleMatchMode) => Observable.Empty<Maybe<BattleGame>>();

        /// <summary>
        /// The teams are named "a" and "b", and the game ends an hour after the call.
        /// </summary>
        private BattleGame Battle(BattleMatchMode battleMode)
        {
            return new BattleGame(77, BattleState.ACTIVE, TeamStatus.NO_RESULT,
                new TeamProgress("a", new List<PlayerProgress>(), 0, 0),
                new TeamProgress("b", new List<PlayerProgress>(), 0, 0), DateTime.UtcNow.AddHours(1),
                BattleScoreMode.STREAK, battleMode, new List<BattleReward>(), 3,
                NewRating, 0);
        }
    }
}
