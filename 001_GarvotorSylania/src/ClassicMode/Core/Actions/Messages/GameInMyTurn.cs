/*
 * Wraps a game in the player's turn together with whether it can be played or the player lacks
 * lives. GetState exposes the state in both cases; the step reaches only the Playable callback.
 */
using Garvotor.Sylania.ClassicMode.Core.Domain;
using Garvotor.Sylania.ClassicMode.Core.Infrastructure;
using System;

namespace Garvotor.Sylania.ClassicMode.Core.Actions.Messages
{
    public class GameInMyTurn
    {
        private enum Status { Playable, NotEnoughLives }

        private readonly GameState state;
        private readonly Step currentStep;
        private readonly Status status;

        private GameInMyTurn(GameState state, Step currentStep, Status status) {
            this.state = state;
            this.currentStep = currentStep;
            this.status = status;
        }

        public GameState GetState()
        {
            return state;
        }

        public static GameInMyTurn Playable(GameState state, Step currentStep) {
            return new GameInMyTurn(state, currentStep, Status.Playable);
        }

        public static GameInMyTurn NotEnoughLives(GameState state, Step currentStep) {
            return new GameInMyTurn(state, currentStep, Status.NotEnoughLives);
        }

        /// <summary>
        /// Callbacks chain because each returns this, and exactly one of IfPlayable and
        /// IfNotEnoughLives runs for a given instance.
        /// </summary>
        public GameInMyTurn IfPlayable(Action<GameState, Step> doSomething) {
            if (status == Status.Playable)
                doSomething(state, currentStep);
            return this;
        }

        /// <summary>
        /// The current step is kept but not passed here, so only GetState exposes data in this
        /// case.
        /// </summary>
        public GameInMyTurn IfNotEnoughLives(Action doSomething) {
            if (status == Status.NotEnoughLives)
                doSomething();
            return this;
        }

    }
}
