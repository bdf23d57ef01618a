using Garvotor.Sylania.Missions.Shared;
using Functional.Maybe;
using UniRx;

namespace Garvotor.Sylania.Missions.Core.Actions
{
    /// <summary>
    /// Retrieves the mission the way the player's missions flow asks: the new flow starts it, the
    /// old one leaves the start to the player.
    /// </summary>
    public class RetrieveMissionByTag : RetrieveMission
    {
        private readonly MissionsFeatureCheckerGateway featureChecker;
        private readonly RetrieveMission oldFlow;
        private readonly RetrieveMission newFlow;

        public RetrieveMissionByTag(MissionsFeatureCheckerGateway featureChecker, RetrieveMission oldFlow,
            RetrieveMission newFlow)
        {
            this.featureChecker = featureChecker;
            this.oldFlow = oldFlow;
            this.newFlow = newFlow;
        }

        public virtual IObservable<Maybe<MissionProgress>> Execute()
        {
            return featureChecker.ShouldUseMissionsNewFlow() ? newFlow.Execute() : oldFlow.Execute();
        }
    }
}
