using Garvotor.Sylania.Inventory.Core.Domain;

namespace Garvotor.Sylania.Integration.PowerUps.Rules
{
    /// <summary>
    /// The extra time power-up is locked while the player's features leave it off.
    /// </summary>
    public class IsExtraTimeFeatureDisabled : PowerUpLockingRule
    {
        private readonly FeaturesService featuresService;

        public IsExtraTimeFeatureDisabled(FeaturesService featuresService)
        {
            this.featuresService = featuresService;
        }

        public bool IsLocked()
        {
            return !featuresService.IsExtraTimeEnabled();
        }
    }
}
