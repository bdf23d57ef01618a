/*
 * Claims a mission reward on the server, then adds the reward to crowns and records the collect
 * metric, in that order. These run for each gateway emission, and nothing runs until the result is
 * subscribed. Errors are routed to errorPublisher through PublishError.
 */
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Service;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.Missions.Shared;
using UniRx;

namespace Garvotor.Sylania.Missions.Core.Actions
{
    public class ClaimReward
    {
        private readonly MissionsGateway missionsGateway;
        private readonly MissionMetrics metrics;
        private readonly IObserver<System.Exception> errorPublisher;
        private readonly MissionInventoryGateway inventoryGateway;

        /// <summary>
        /// Leaves every dependency null, and the base Execute relies on all of them.
        /// </summary>
        protected ClaimReward()
        { }
        
        public ClaimReward(MissionsGateway missionsGateway, MissionInventoryGateway inventoryGateway, MissionMetrics metrics, IObserver<System.Exception> errorPublisher)
        {
            this.missionsGateway = missionsGateway;
            this.metrics = metrics;
            this.errorPublisher = errorPublisher;
            this.inventoryGateway = inventoryGateway;
        }
        
        public virtual IObservable<Unit> Execute(long missionId, int reward, int taskOrdinal, bool wonMission)
        {
            // If the gateway errors, neither the crowns nor the metrics change. taskOrdinal and
            // wonMission only feed the metric.
            return missionsGateway.ClaimReward(missionId)
                .Do(_ => UpdateRewards(reward))
                .Do(_ => metrics.MissionCollect(missionId, reward, taskOrdinal, wonMission))
                .PublishError(errorPublisher);
        }

        private void UpdateRewards(int reward)
        {
            // The reward goes only to crowns.
            inventoryGateway.AddCrowns(reward);
        }
    }
}
