/*
 * Reports a lost mission to the server, then clears the locally stored mission progress and
 * records the lost metric. Both side effects run only after the gateway emits, so a failed call
 * keeps the stored progress. Errors go to errorPublisher.
 */
using Garvotor.Sylania.Missions.Infrastructure;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Infrastructure;
using UniRx;

namespace Garvotor.Sylania.Missions.Core.Actions
{
    public class LoseMission
    {
        private readonly MissionsGateway missionsGateway;
        private readonly MissionProgressRepository missionProgressRepository;
        private readonly MissionMetrics metrics;
        private readonly IObserver<System.Exception> errorPublisher;

        protected LoseMission()
        {
        }

        public LoseMission(MissionsGateway missionsGateway,
            MissionProgressRepository missionProgressRepository,
            MissionMetrics metrics,
            IObserver<System.Exception> errorPublisher)
        {
            this.missionsGateway = missionsGateway;
            this.missionProgressRepository = missionProgressRepository;
            this.metrics = metrics;
            this.errorPublisher = errorPublisher;
        }

        /// <summary>
        /// currentTaskIndex is used only for the metric. Nothing happens until the result is
        /// subscribed.
        /// </summary>
        public virtual IObservable<Unit> Execute(long missionId, int currentTaskIndex)
        {
            return missionsGateway.LoseMission(missionId)
                .Do(_ => missionProgressRepository.Clear())
                .Do(_ => metrics.MissionLost(missionId, currentTaskIndex))
                .PublishError(errorPublisher);
        }
    }
}
