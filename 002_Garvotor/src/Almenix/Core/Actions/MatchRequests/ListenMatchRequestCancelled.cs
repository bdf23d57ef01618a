/*
 * Exposes cancelled match requests as an action. Execute returns the service's cancellation
 * observable without filtering, mapping or subscribing to it, so callers decide when to listen and
 * when to stop.
 */
using System;
using Almenix.Core.Domain.MatchRequests;
using Almenix.Core.Domain.MatchRequests.Events;
using UniRx;

namespace Almenix.Core.Actions.MatchRequests
{
    public class ListenMatchRequestCancelled
    {
        private readonly MatchRequestService matchRequestService;

        public ListenMatchRequestCancelled(MatchRequestService matchRequestService)
        {
            this.matchRequestService = matchRequestService;
        }

        /// <summary>
        /// Each call asks the service again, so whether callers share one stream depends on the
        /// service.
        /// </summary>
        public IObservable<MatchRequestCancelledEvent> Execute()
        {
            return matchRequestService.GetMatchRequestCancelledObservable();
        }
    }
}
