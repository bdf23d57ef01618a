using Garvotor.Sylania.Inventory.Core.Domain;

namespace Garvotor.Sylania.Integration.PowerUps.Rules
{
    /// <summary>
    /// The skip question power-up is locked while the player's features leave it off.
    /// </summary>
    public class IsSkipQuestionFeatureDisabled : PowerUpLockingRule
    {
        private readonly FeaturesService featuresService;

        public IsSkipQuestionFeatureDisabled(FeaturesService featuresService)
        {
            this.featuresService = featuresService;
        }

        public bool IsLocked()
        {
            return !featuresService.IsSkipQuestionEnabled();
        }
    }
}
