/*
 * Decides whether a mission should start automatically by requiring both the new missions flow
 * feature and membership in a fixed A/B test segment.
 */
using Garvotor.Sylania.Missions.Shared;
using Garvotor.Sylania.Shared.Core.Service;

namespace Garvotor.Sylania.Integration.Missions
{
    public class StartMissionByTagStrategy : StartMissionStrategyGateway
    {
        private readonly ABTestingService abTestingService;
        private readonly FeatureChecker featureChecker;

        private string campaign = "TC2-AB013";
        private string segment = "AUTO_START_MISSION";

        public StartMissionByTagStrategy(ABTestingService abTestingService, FeatureChecker featureChecker)
        {
            this.abTestingService = abTestingService;
            this.featureChecker = featureChecker;
        }

        public bool IsAutomatically()
        {
            // Both checks must pass; because && short-circuits, the A/B tag lookup is skipped
            // whenever the new missions flow is off.
            return featureChecker.IsMissionsNewFlow() && abTestingService.HasTag(campaign, segment);
        }
    }
}
