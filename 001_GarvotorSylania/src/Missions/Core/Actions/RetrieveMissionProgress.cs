/*
 * Use case that fetches the player's mission progress, but only while the missions feature is
 * enabled.
 */
using Garvotor.Sylania.Missions.Core;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Service;
using Functional.Maybe;
using System;
using UniRx;

namespace Garvotor.Sylania.Missions.Core.Actions
{
    public class RetrieveMissionProgress
    {
        private readonly MissionsGateway missionsGateway;
        private readonly UniRx.IObserver<Exception> errorPublisher;
        private readonly FeatureChecker featureChecker;
        protected RetrieveMissionProgress() { }

        public RetrieveMissionProgress(MissionsGateway missionsGateway, UniRx.IObserver<Exception> errorPublisher, FeatureChecker featureChecker)
        {
            this.missionsGateway = missionsGateway;
            this.errorPublisher = errorPublisher;
            this.featureChecker = featureChecker;
        }

        /// <summary>
        /// When missions are disabled it emits Nothing at once without calling the gateway;
        /// otherwise it returns the gateway's observable, passed through PublishError with the
        /// injected error publisher.
        /// </summary>
        public virtual UniRx.IObservable<Maybe<MissionProgress>> Execute()
        {
            if (!featureChecker.IsMissionEnabled())
                return Observable.Return(Maybe<MissionProgress>.Nothing);

            return missionsGateway.RetrieveProgress().PublishError(errorPublisher);
        }
    }
}
