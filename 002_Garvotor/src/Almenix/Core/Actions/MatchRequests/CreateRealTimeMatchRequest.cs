/*
 * Creates a real-time match request for the user's clan and listens for its acceptance, forwarding
 * the first accepted event to a shared subject. A user with no clan gets an
 * InvalidOperationException. The listener is set up when the returned observable is subscribed and
 * is limited by Configuration.DefaultTTLInSeconds. It ignores its own errors and is torn down
 * early only when the chain errors.
 */
using System;
using Almenix.Core.Configurations;
using Almenix.Core.Domain.Clans;
using Almenix.Core.Domain.MatchRequests;
using Almenix.Core.Domain.MatchRequests.Events;
using UniRx;
using static Commons.Extensions.ListExtensions;

namespace Almenix.Core.Actions.MatchRequests
{
    public class CreateRealTimeMatchRequest
    {
        private readonly MatchRequestService matchRequestService;
        
        private readonly UserClanRepository userClanRepository;
        
        private readonly Subject<MatchRequestAcceptedEvent> matchRequestEventSubject;

        /// <summary>
        /// Starts as an empty composite, so the error path's IsDisposed check has an object before
        /// any subscription. Each subscription replaces it with a new composite that holds the
        /// listener.
        /// </summary>
        private CompositeDisposable disposable = new CompositeDisposable();

        public CreateRealTimeMatchRequest(MatchRequestService matchRequestService,
                                          UserClanRepository userClanRepository,
                                          Subject<MatchRequestAcceptedEvent> matchRequestEventSubject)
        {
            this.matchRequestService = matchRequestService;
            this.userClanRepository = userClanRepository;
            this.matchRequestEventSubject = matchRequestEventSubject;
        }

        /// <summary>
        /// DoOnSubscribe sits after SelectMany, so the listener starts when the whole chain is
        /// subscribed. DoOnError also sees the no-clan error, and it disposes the listener that was
        /// just started.
        /// </summary>
        public IObservable<Unit> Execute()
        {
            return userClanRepository.Get()
                                     .Select(clan => clan.Id)
                                     .SwitchIfEmpty(ThrowUserDoesNotBelongToAClan)
                                     .SelectMany(id => matchRequestService.CreateMatchRequest(id))
                                     .DoOnSubscribe(StartListenMatchRequestedAcceptedEvent)
                                     .DoOnError(StopListenMatchRequestAcceptedEvent);
        }


        private static IObservable<string> ThrowUserDoesNotBelongToAClan()
        {
            return Observable.Throw<string>(new InvalidOperationException("User cant request a battle because it does not belong to any clan"));
        }


        private void StartListenMatchRequestedAcceptedEvent()
        {
            // Take(1) ends the listener after the first accepted event. The Timeout error after
            // DefaultTTLInSeconds seconds goes to the empty error handler.
            disposable = new CompositeDisposable
            {
                matchRequestService.GetMatchRequestAcceptedObservable().Take(1)
                                   .Timeout(TimeSpan.FromSeconds(Configuration.DefaultTTLInSeconds))
                                   .Subscribe(matchEvent => matchRequestEventSubject.OnNext(matchEvent), error => { })
            };
        }


        private void StopListenMatchRequestAcceptedEvent(Exception e)
        {
            // Skips a composite that is already disposed.
            if (!disposable.IsDisposed)
            {
                disposable.Dispose();
            }
        }
    }
}
