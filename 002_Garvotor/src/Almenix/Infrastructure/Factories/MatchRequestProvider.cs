/*
 * Static factory that wires up the match-request parts. Most accessors cache through
 * Provider.GetOrInstanciate, keyed by the type's full name, so the cancel subject, the
 * accepted-event subject, the service and the three actions are each shared process-wide. The two
 * processor accessors build a new object on every call but reuse the shared service. The
 * observable accessors return the same subjects upcast, so events pushed by the create and accept
 * actions reach whatever MatchRequest exposes.
 */
using Almenix.Core;
using Almenix.Core.Actions.MatchRequests;
using Almenix.Core.Domain.MatchRequests;
using Almenix.Core.Domain.MatchRequests.Events;
using Almenix.Core.Infrastructure.MatchRequests;
using Almenix.Core.Processors.MatchRequests;
using UniRx;

namespace Almenix.Infrastructure.Factories
{
    public static class MatchRequestProvider
    {
        public static Subject<Unit> ProvideCancelMatchRequestSubject()
        {
            // The key is Subject<Unit>'s type name, so any other GetOrInstanciate<Subject<Unit>>
            // call without an id gets this same subject.
            return Provider.GetOrInstanciate<Subject<Unit>>(() => new Subject<Unit>());
        }

        public static IObservable<Unit> ProvideCancelMatchRequestObservable()
        {
            // The return value is the cached subject itself, only typed as an observable.
            return ProvideCancelMatchRequestSubject();
        }

        public static ProcessMatchRequestCreated ProvideProcessMatchRequestCreated()
        {
            return new ProcessMatchRequestCreated(ProvideMatchRequestService(),
                ClanProvider.ProvideNavigator(),
                ClanProvider.ProvideFeatureToggle());
        }
        
              
        /// <summary>
        /// A new listener is built on each call. Only the service inside it is shared.
        /// </summary>
        public static ListenMatchRequestCancelled ProvideProcessMatchRequestCancelled()
        {
            return new ListenMatchRequestCancelled(ProvideMatchRequestService());
        }

        public static IObservable<MatchRequestAcceptedEvent> ProvideMatchRequestObservable()
        {
            // The return value is the shared accepted-event subject, typed as an observable.
            return ProvideMatchRequestSubject();
        }
        
        public static Subject<MatchRequestAcceptedEvent> ProvideMatchRequestSubject()
        {
            return Provider.GetOrInstanciate<Subject<MatchRequestAcceptedEvent>>( () => new Subject<MatchRequestAcceptedEvent>());
        }

        public static CreateRealTimeMatchRequest ProvideCreateMatchRequest()
        {
            // Create and accept both receive the same accepted-event subject, so an event either
            // one pushes is seen by every subscriber of that stream.
            return Provider.GetOrInstanciate<CreateRealTimeMatchRequest>(() => new CreateRealTimeMatchRequest(
                ProvideMatchRequestService(),
                ClanProvider.ProvideClanRepository(),
                ProvideMatchRequestSubject()
                ) );
        }

        public static MatchRequestService ProvideMatchRequestService()
        {
            // T is the interface MatchRequestService, so the web implementation is cached under
            // the interface's name and found by Provider.Get<MatchRequestService>().
            return Provider.GetOrInstanciate<MatchRequestService>(() => new MatchRequestWebService(ClanProvider.ProvideMessagesService()) );
        }

        public static CancelRealTimeMatchRequest ProvideCancelMatchRequest()
        {
            return Provider.GetOrInstanciate<CancelRealTimeMatchRequest>(() => new CancelRealTimeMatchRequest(
                ProvideMatchRequestService(),
                ClanProvider.ProvideClanRepository()
            ) );
        }

        public static AcceptRealTimeMatchRequest ProvideAcceptMatchRequest()
        {
            return Provider.GetOrInstanciate<AcceptRealTimeMatchRequest>(() => new AcceptRealTimeMatchRequest(
                ProvideMatchRequestService(),
                ProvideMatchRequestSubject()
            ));
        }

        public static void SetMatchRequest(MatchRequest matchRequest)
        {
            // The object is stored in Provider under MatchRequest's full type name, where
            // Provider.Get<MatchRequest>() will return it.
            Provider.Set<MatchRequest>(matchRequest);
        }

    }
}
