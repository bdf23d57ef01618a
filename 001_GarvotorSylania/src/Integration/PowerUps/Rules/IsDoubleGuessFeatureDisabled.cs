using Garvotor.Sylania.Inventory.Core.Domain;

namespace Garvotor.Sylania.Integration.PowerUps.Rules
{
    /// <summary>
    /// The double guess power-up is locked while the player's features leave it off.
    /// </summary>
    public class IsDoubleGuessFeatureDisabled : PowerUpLockingRule
    {
        private readonly FeaturesService featuresService;

        public IsDoubleGuessFeatureDisabled(FeaturesService featuresService)
        {
            this.featuresService = featuresService;
        }

        public bool IsLocked()
        {
            return !featuresService.IsDoubleGuessEnabled();
        }
    }
}
