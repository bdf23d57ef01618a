using Garvotor.Sylania.AnotherChance.Shared;
using Garvotor.Sylania.Shared.Core.Service;

namespace Garvotor.Sylania.Integration.AnotherChance
{
    /// <summary>
    /// The another chance module asks the app's feature checker whether the offer by video is on.
    /// </summary>
    public class AnotherChanceFeatureCheckerModuleGateway : AnotherChanceFeatureCheckerGateway
    {
        private readonly FeatureChecker featureChecker;

        public AnotherChanceFeatureCheckerModuleGateway(FeatureChecker featureChecker)
        {
            this.featureChecker = featureChecker;
        }

        public bool IsEnabled()
        {
            return featureChecker.IsAnotherChanceAbTestingEnabled();
        }
    }
}
