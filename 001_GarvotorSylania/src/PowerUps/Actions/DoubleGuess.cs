/*
 * Spends a double-guess power-up through the power-up service for the given category, game mode
 * and step type. It reports whether the use succeeded.
 */
using System;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Domain;

namespace Garvotor.Sylania.PowerUps.Actions
{
    public class DoubleGuess
    {
        private readonly PowerUpService powerUpService;

        public DoubleGuess()
        {
        }

        public DoubleGuess(PowerUpService powerUpService)
        {
            this.powerUpService = powerUpService;
        }

        public virtual Boolean Execute(Category category, GameMode gameMode, string stepType)
        {
            // True only when the service's result reports success.
            return powerUpService.UsePowerUp(PowerUp.DoubleGuess, category, gameMode, stepType).Succeed();
        }
    }
}
