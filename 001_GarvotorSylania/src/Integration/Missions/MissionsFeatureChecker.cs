using Garvotor.Sylania.Integration.Quests;
using Garvotor.Sylania.Missions.Shared;
using Garvotor.Sylania.Shared.Core.Service;

namespace Garvotor.Sylania.Integration.Missions
{
    /// <summary>
    /// The missions flow the app configuration switches on. The quests checker Context passes is
    /// not needed for it.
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
            return featureChecker.IsMissionsNewFlow();
        }
    }
}
