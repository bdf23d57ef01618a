/*
 * Fetches mission progress from the server when the mission feature is enabled, saving each result
 * in the repository before passing it on. When the feature is disabled, it emits a single Nothing
 * without calling the server or touching the repository. Server errors go to errorPublisher.
 */
using Garvotor.Sylania.Missions.Infrastructure;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Service;
using Functional.Maybe;
using UniRx;

namespace Garvotor.Sylania.Missions.Core.Actions
{
    public class RetrieveMissionsFromServer : RetrieveMissions
    {
        private readonly MissionProgressRepository missionProgressRepository;
        private readonly MissionsGateway missionsGateway;
        private readonly IObserver<System.Exception> errorPublisher;
        private readonly FeatureChecker featureChecker;

        protected RetrieveMissionsFromServer()
        {
        }

        public RetrieveMissionsFromServer(MissionProgressRepository missionProgressRepository,
            MissionsGateway missionsGateway, IObserver<System.Exception> errorPublisher, FeatureChecker featureChecker)
        {
            this.missionProgressRepository = missionProgressRepository;
            this.missionsGateway = missionsGateway;
            this.errorPublisher = errorPublisher;
            this.featureChecker = featureChecker;
        }

        public virtual IObservable<Maybe<MissionProgress>> Execute()
        {
            return GetMissions();
        }

        private IObservable<Maybe<MissionProgress>> GetMissions()
        {
            // The feature check runs when Execute is called, not when the result is subscribed, so
            // a subscription made later still follows the earlier decision.
            if (!featureChecker.IsMissionEnabled())
            {
                return Observable.Return(Maybe<MissionProgress>.Nothing);
            }

            return missionsGateway.RetrieveProgress()
                .Do(SaveToRepository)
                .PublishError(errorPublisher);
        }

        private void SaveToRepository(Maybe<MissionProgress> missionProgress)
        {
            // Saves whatever the server returned, including an empty Maybe.
            missionProgressRepository.Save(missionProgress);
        }
    }
}
