/*
 * Starts a mission on the server and records the start metric after the gateway emits. Nothing
 * runs until the result is subscribed, and errors go to errorPublisher.
 */
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Infrastructure;
using UniRx;

namespace Garvotor.Sylania.Missions.Core.Actions
{
    public class StartMission
    {
        private readonly MissionsGateway missionsGateway;
        private readonly MissionMetrics metrics;
        private readonly IObserver<System.Exception> errorPublisher;

        protected StartMission()
        {
        }

        public StartMission(MissionsGateway missionsGateway, MissionMetrics metrics, IObserver<System.Exception> errorPublisher)
        {
            this.missionsGateway = missionsGateway;
            this.metrics = metrics;
            this.errorPublisher = errorPublisher;
        }

        public virtual IObservable<Unit> Execute(long missionId)
        {
            return missionsGateway.StartMission(missionId)
                .Do(_ => metrics.MissionStart(missionId))
                .PublishError(errorPublisher);
        }
    }
}
