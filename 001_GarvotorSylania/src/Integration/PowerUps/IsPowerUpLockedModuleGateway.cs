using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.PowerUps.Shared;
using Garvotor.Sylania.Shared.Core;

namespace Garvotor.Sylania.Integration.PowerUps
{
    /// <summary>
    /// Tells the minishop and the question screen whether a power-up, named by the inventory
    /// currency that counts it, is locked for this player.
    /// </summary>
    public class IsPowerUpLockedModuleGateway : IsPowerUpLockedGateway
    {
        private readonly IsPowerUpLocked isPowerUpLocked;

        public IsPowerUpLockedModuleGateway(IsPowerUpLocked isPowerUpLocked)
        {
            this.isPowerUpLocked = isPowerUpLocked;
        }

        public bool IsLocked(Currency currency)
        {
            return isPowerUpLocked.IsLocked(ToPowerUp(currency));
        }

        private static PowerUp ToPowerUp(Currency currency)
        {
            switch (currency)
            {
                case Currency.Bombs:
                    return PowerUp.Bomb;
                case Currency.DoubleGuesses:
                    return PowerUp.DoubleGuess;
                case Currency.Skips:
                    return PowerUp.Skip;
                default:
                    return PowerUp.ExtraTime;
            }
        }
    }
}
