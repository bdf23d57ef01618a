/*
 * Sends acceptance of a real-time match request for a clan and listens for the first
 * match-request-accepted event, forwarding it to a shared subject. The listener gives up after
 * Configuration.DefaultTTLInSeconds seconds. Its own errors, including that timeout, are swallowed
 * by an empty handler.
 */
using System;
using Almenix.Core.Configurations;
using Almenix.Core.Domain.MatchRequests;
using Almenix.Core.Domain.MatchRequests.Events;
using UniRx;

namespace Almenix.Core.Actions.MatchRequests
{
    public class AcceptRealTimeMatchRequest
    {
        private readonly MatchRequestService matchRequestService;
        
        private readonly Subject<MatchRequestAcceptedEvent> matchRequestEventSubject;

        /// <summary>
        /// Holds the listener subscription from the latest subscription to Execute's observable. A
        /// later subscription overwrites it.
        /// </summary>
        private IDisposable disposable;

        public AcceptRealTimeMatchRequest(MatchRequestService matchRequestService,
                                          Subject<MatchRequestAcceptedEvent> matchRequestEventSubject)
        {
            this.matchRequestService = matchRequestService;
            this.matchRequestEventSubject = matchRequestEventSubject;
        }

       
        /// <summary>
        /// The listener starts when the returned observable is subscribed, not when Execute is
        /// called. A failed send disposes the listener, while a successful one leaves it running
        /// until the first event or the timeout.
        /// </summary>
        public IObservable<Unit> Execute(string clanId)
        {
            return matchRequestService.SendAcceptMatchRequest(clanId)
                                      .DoOnSubscribe(StartListenMatchRequestedAcceptedEvent)
                                      .DoOnError(StopListenMatchRequestAcceptedEvent);
        }


        private void StartListenMatchRequestedAcceptedEvent()
        {
            disposable = matchRequestService.GetMatchRequestAcceptedObservable()
                                            .First()
                                            .Timeout(TimeSpan.FromSeconds(Configuration.DefaultTTLInSeconds))
                                            .Subscribe(matchEvent => matchRequestEventSubject.OnNext(matchEvent), error => { });
        }


        private void StopListenMatchRequestAcceptedEvent(Exception e)
        {
            disposable.Dispose();
        }
    }
}
