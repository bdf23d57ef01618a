using Garvotor.Sylania.Inventory.Core.Actions;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Service;
using Garvotor.Sylania.Shared.Infrastructure;
using UniRx;

namespace Garvotor.Sylania.Missions.Core.Actions
{
    public class ClaimReward
    {
        private readonly MissionsGateway missionsGateway;
        private readonly Metrics metrics;
        private readonly IObserver<System.Exception> errorPublisher;
        private readonly AddCurrency addCurrency;
        private readonly AddCrowns addCrowns;

        protected ClaimReward()
        { }
        
        public ClaimReward(MissionsGateway missionsGateway, AddCurrency addCurrency, AddCrowns addCrowns, FeatureChecker featureChecker, Metrics metrics, IObserver<System.Exception> errorPublisher)
        {
            this.missionsGateway = missionsGateway;
            this.metrics = metrics;
            this.errorPublisher = errorPublisher;
            this.addCurrency = addCurrency;
            this.addCrowns = addCrowns;
        }
        
        /// <summary>
        /// The reward is added and metrics are recorded only after the server claim emits; an error
        /// goes to errorPublisher.
        /// </summary>
        public virtual IObservable<Unit> Execute(long missionId, int reward, int taskOrdinal, bool wonMission)
        {
            return missionsGateway.ClaimReward(missionId)
                .Do(_ => UpdateRewards(reward))
                .Do(_ => metrics.MissionCollect(missionId, reward, taskOrdinal, wonMission))
                .PublishError(errorPublisher);
        }

        private void UpdateRewards(int reward)
        {
            // The reward goes only to crowns; addCurrency is held but not called here.
            addCrowns.Execute(reward);
        }
    }
}
