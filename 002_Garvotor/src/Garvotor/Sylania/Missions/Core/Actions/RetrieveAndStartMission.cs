/*
 * Reads the mission progress from the gateway. When a mission is present and available to start,
 * it asks the gateway to start it, then emits the progress as started locally. Every result,
 * Nothing included, goes through the repository's Save before it reaches the subscriber.
 */
using Garvotor.Sylania.Missions.Infrastructure;
using Garvotor.Sylania.Shared.Core;
using Functional.Maybe;
using UniRx;

namespace Garvotor.Sylania.Missions.Core.Actions
{
    /// <summary>
    /// The mission the server holds; one still waiting to start is started on the server first and
    /// comes back started. What comes back is kept in the repository.
    /// </summary>
    public class RetrieveAndStartMission : RetrieveMission
    {
        private readonly MissionProgressRepository missionProgressRepository;
        private readonly MissionsGateway missionsGateway;
        private readonly IObserver<System.Exception> errorPublisher;

        public RetrieveAndStartMission(MissionProgressRepository missionProgressRepository,
            MissionsGateway missionsGateway, IObserver<System.Exception> errorPublisher)
        {
            this.missionProgressRepository = missionProgressRepository;
            this.missionsGateway = missionsGateway;
            this.errorPublisher = errorPublisher;
        }

        public virtual IObservable<Maybe<MissionProgress>> Execute()
        {
            // Saving comes after any start, so the repository holds the started progress rather
            // than the one first read.
            return missionsGateway.RetrieveProgress()
                .SelectMany(StartIfAvailable)
                .Do(missionProgressRepository.Save)
                .PublishError(errorPublisher);
        }

        private IObservable<Maybe<MissionProgress>> StartIfAvailable(Maybe<MissionProgress> mission)
        {
            // A Nothing, or a mission not yet startable, skips the server call and is passed on as
            // it came. Otherwise nothing is emitted until StartMission emits, and each of its
            // values becomes progress.Start().
            return mission.Where(progress => progress.IsAvailableToStart())
                .Select(progress => missionsGateway.StartMission(progress.Id).Select(_ => progress.Start().ToMaybe()))
                .OrElse(Observable.Return(mission));
        }
    }
}
