/*
 * Lazily created singleton that exposes the accepted-match-request stream and a cancel signal.
 * Both come from MatchRequestProvider, so they are the same shared Subject instances the provider
 * hands to the create and accept actions. CancelMatchRequest only pushes a Unit onto the cancel
 * subject; any work is done by whoever subscribed to it.
 */
using Almenix.Core.Domain.MatchRequests.Events;
using Almenix.Infrastructure.Factories;
using UniRx;

namespace Almenix.Core
{

    public class MatchRequest
    {

        private static MatchRequest instance;
        
        private readonly IObservable<MatchRequestAcceptedEvent> matchRequestAcceptedObservable;
        private readonly Subject<Unit> cancelMatchRequestSubject;

        private MatchRequest(IObservable<MatchRequestAcceptedEvent> matchRequestAcceptedObservable, Subject<Unit> cancelMatchRequestSubject)
        {
            this.matchRequestAcceptedObservable = matchRequestAcceptedObservable;
            this.cancelMatchRequestSubject = cancelMatchRequestSubject;
        }

        public static MatchRequest Instance
        {
            get
            {
                // The instance is built on first access. Later reads reuse this static field.
                return instance ?? (instance = new MatchRequest(
                    MatchRequestProvider.ProvideMatchRequestObservable(),
                    MatchRequestProvider.ProvideCancelMatchRequestSubject()));
            }
        }

        /// <summary>
        /// This returns exactly the same stream as ObserveRealTimeMatchRequestAccepted.
        /// </summary>
        [System.Obsolete("ObserveStartMatch is deprecated, please use ObserveRealTimeMatchRequestAccepted instead.")]
        public IObservable<MatchRequestAcceptedEvent> ObserveStartMatch()
        {
            return matchRequestAcceptedObservable;
        }

        public IObservable<MatchRequestAcceptedEvent> ObserveRealTimeMatchRequestAccepted()
        {
            return matchRequestAcceptedObservable;
        }

        public void CancelMatchRequest()
        {
            // With an Rx Subject, a signal sent while nothing is subscribed is simply dropped.
            cancelMatchRequestSubject.OnNext(Unit.Default);
        }
    }
}
