/*
 * Pays for an extra-time power-up through the power-up service and returns whether the payment
 * succeeded. No duration is returned, so how much time to add is left to the caller.
 */
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Domain;

namespace Garvotor.Sylania.PowerUps.Actions {
    
	public class ExtraTimePowerUp {
        private readonly PowerUpService powerUpService;

        public ExtraTimePowerUp() {
        }
        
        public ExtraTimePowerUp(PowerUpService powerUpService) {
            this.powerUpService = powerUpService;
        }

        public virtual bool Execute(Category category, GameMode gameMode, string stepType = null) {
            return powerUpService.UsePowerUp(PowerUp.ExtraTime, category, gameMode, stepType).Succeed();
        }
    }
}
