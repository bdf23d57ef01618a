/*
 * Charges an extra-time power-up through the power-up service, always under GameMode.CLASSIC, and
 * returns a fixed extra-time amount instead of a success flag.
 */
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Domain;

namespace Garvotor.Sylania.PowerUps.Actions {
    public class OldExtraTimePowerUp {
        private readonly PowerUpService powerUpService;
        /// <summary>
        /// The value that each completed Execute call returns.
        /// </summary>
        private const int ExtraTimeForGuessing = 15;

        protected OldExtraTimePowerUp()
        {
        }
        
        public OldExtraTimePowerUp(PowerUpService powerUpService) {
            this.powerUpService = powerUpService;
        }

        public virtual int Execute(Category category, string stepType) {
            powerUpService.UsePowerUp(PowerUp.ExtraTime, category, GameMode.CLASSIC, stepType);
            return ExtraTimeForGuessing;
        }
    }
}
