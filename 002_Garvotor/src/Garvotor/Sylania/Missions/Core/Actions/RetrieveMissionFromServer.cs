/*
 * Asks the missions gateway for the mission progress and saves each value it emits, Nothing
 * included, in the repository before passing it on. A failed request saves nothing, and the error
 * goes through PublishError with the given publisher.
 */
using Garvotor.Sylania.Missions.Infrastructure;
using Garvotor.Sylania.Shared.Core;
using Functional.Maybe;
using UniRx;

namespace Garvotor.Sylania.Missions.Core.Actions
{
    /// <summary>
    /// The mission the server holds, kept in the repository (Nothing included) as it arrives.
    /// </summary>
    public class RetrieveMissionFromServer : RetrieveMission
    {
        private readonly MissionProgressRepository missionProgressRepository;
        private readonly MissionsGateway missionsGateway;
        private readonly IObserver<System.Exception> errorPublisher;

        public RetrieveMissionFromServer(MissionProgressRepository missionProgressRepository,
            MissionsGateway missionsGateway, IObserver<System.Exception> errorPublisher)
        {
            this.missionProgressRepository = missionProgressRepository;
            this.missionsGateway = missionsGateway;
            this.errorPublisher = errorPublisher;
        }

        public virtual IObservable<Maybe<MissionProgress>> Execute()
        {
            // Save runs inside Do, so every emitted value is stored before the subscriber sees it.
            return missionsGateway.RetrieveProgress()
                .Do(missionProgressRepository.Save)
                .PublishError(errorPublisher);
        }
    }
}
