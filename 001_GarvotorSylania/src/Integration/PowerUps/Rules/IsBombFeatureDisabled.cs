using Garvotor.Sylania.Inventory.Core.Domain;

namespace Garvotor.Sylania.Integration.PowerUps.Rules
{
    /// <summary>
    /// The bomb power-up is locked while the player's features leave it off.
    /// </summary>
    public class IsBombFeatureDisabled : PowerUpLockingRule
    {
        private readonly FeaturesService featuresService;

        public IsBombFeatureDisabled(FeaturesService featuresService)
        {
            this.featuresService = featuresService;
        }

        public bool IsLocked()
        {
            return !featuresService.IsBombEnabled();
        }
    }
}
