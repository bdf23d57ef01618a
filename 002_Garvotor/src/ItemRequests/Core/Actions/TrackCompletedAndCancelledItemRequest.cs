using System.Collections.Generic;
using System.Linq;
using ItemRequests.Core.Domain;
using ItemRequests.Core.Events;
using ItemRequests.Core.Utils;
using UniRx;

namespace ItemRequests.Core.Actions
{
    /// <summary>
    /// Sends the result event for each request of the logged user that comes back completed or
    /// cancelled.
    /// </summary>
    public class TrackCompletedAndCancelledItemRequest : Startable
    {
        private readonly ListenItemRequestService service;
        private readonly IObserver<AnalyticsEvent> analyticsObserver;

        public TrackCompletedAndCancelledItemRequest(ListenItemRequestService service, IObserver<AnalyticsEvent> analyticsObserver)
        {
            this.service = service;
            this.analyticsObserver = analyticsObserver;
        }

        public void Start()
        {
            service.GetItemRequestUpdates().Subscribe(Track);
        }

        private void Track(IList<ItemRequest> itemRequests)
        {
            // Only requests of the logged user count, and only when they come back completed or
            // cancelled.
            foreach (var itemRequest in itemRequests.Where(i =>
                         i.IsRequestedBy(UserConfigurations.LoggedUserId) && (i.IsCompleted() || i.IsCancelled())))
            {
                // Duration is now minus CreatedAt in milliseconds. For example, CreatedAt
                // 1,000,000 read at 1,600,000 gives 600,000. Null Contributions count as 0.
                analyticsObserver.OnNext(ConversionItemRequestResultAnalyticEvent.Create(itemRequest.Status.ToString(),
                    DateTimeHelper.NowInMillis() - itemRequest.CreatedAt, itemRequest.Tag,
                    itemRequest.Contributions == null ? 0 : itemRequest.Contributions.Count,
                    itemRequest.MaxContributions, itemRequest.ItemId));
            }
        }
    }
}
