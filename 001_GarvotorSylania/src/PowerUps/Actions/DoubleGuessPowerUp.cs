/*
 * Pays for a double-guess power-up through the power-up service and reports whether that payment
 * succeeded. The parameterless constructor leaves the service null, so an instance built with it
 * cannot run Execute unless Execute is overridden.
 */
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Domain;

namespace Garvotor.Sylania.PowerUps.Actions
{
	public class DoubleGuessPowerUp
	{
		private readonly PowerUpService powerUpService;

		public DoubleGuessPowerUp()
		{
		}
		
		public DoubleGuessPowerUp(PowerUpService powerUpService)
		{
			this.powerUpService = powerUpService;
		}

		public virtual bool Execute(Category category, GameMode gameMode, string stepType = null)
		{
			return powerUpService.UsePowerUp(PowerUp.DoubleGuess, category, gameMode, stepType).Succeed();
		}
	}
}
