/*
 * Answers whether missions run the new flow by asking the app's feature checker on every call, so
 * a change to the remote switch shows at the next call.
 */
using Garvotor.Sylania.Integration.Quests;
using Garvotor.Sylania.Missions.Shared;
using Garvotor.Sylania.Shared.Core.Service;

namespace Garvotor.Sylania.Integration.Missions
{
    /// <summary>
    /// Missions follow the new flow while its remote switch is on.
    /// </summary>
    public class MissionsFeatureChecker : MissionsFeatureCheckerGateway
    {
        private readonly FeatureChecker featureChecker;

        public MissionsFeatureChecker(FeatureChecker featureChecker, QuestsFeatureChecker questsFeatureChecker)
        {
            this.featureChecker = featureChecker;
        }

        public bool ShouldUseMissionsNewFlow()
        {
            // Nothing is cached here, so callers read the switch afresh each time.
            return featureChecker.IsMissionsNewFlow();
        }
    }
}
