/*
 * Pays for a skip-question power-up through the power-up service and returns whether that payment
 * succeeded, leaving the skip itself to the caller.
 */
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Domain;

namespace Garvotor.Sylania.PowerUps.Actions
{
	public class SkipQuestionPowerUp {
        private readonly PowerUpService powerUpService;

        public SkipQuestionPowerUp() {
        }
        
        public SkipQuestionPowerUp(PowerUpService powerUpService) {
            this.powerUpService = powerUpService;
        }

        public virtual bool Execute(Category category, GameMode gameMode, string stepType = null) {
            return powerUpService.UsePowerUp(PowerUp.Skip, category, gameMode, stepType).Succeed();
        }
    }
}
