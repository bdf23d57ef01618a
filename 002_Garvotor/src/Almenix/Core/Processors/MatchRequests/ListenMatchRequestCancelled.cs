/*
 * Passes the service's cancelled-match-request stream through unchanged. It is not Startable and
 * subscribes to nothing, so a caller must subscribe to what Execute returns.
 */
using Almenix.Core.Domain.MatchRequests;
using Almenix.Core.Domain.MatchRequests.Events;
using Almenix.Infrastructure.Factories;
using UniRx;

namespace Almenix.Core.Processors.MatchRequests
{

    public class ListenMatchRequestCancelled
    {
        private readonly MatchRequestService matchRequestService;

        public ListenMatchRequestCancelled(MatchRequestService matchRequestService)
        {
            this.matchRequestService = matchRequestService;
        }

        public IObservable<MatchRequestCancelledEvent> Execute()
        {
            return matchRequestService.GetMatchRequestCancelledObservable();
        }
    }
}
