/*
 * Keeps expired requests out of the store. Every update event triggers Check, which deletes what
 * GetAllItemRequestExpired returns and then arms one timer for the earliest request still to
 * expire. When that timer fires, it deletes that request and runs Check again, so the timers chain
 * until nothing is left to wait for.
 */
using System;
using System.Linq;
using Functional.Maybe;
using ItemRequests.Core.Domain;
using ItemRequests.Core.Utils;
using UniRx;

namespace ItemRequests.Core.Actions
{
    /// <summary>
    /// After each change, deletes the requests whose time is over and sets a timer for the next
    /// one to end.
    /// </summary>
    public class ListenToItemRequestExpires : Startable
    {
        private readonly IObservable<ItemRequestEvent> itemRequestChanges;
        private readonly GetAllItemRequestExpired getAllItemRequestExpired;
        private readonly GetFirstItemRequestToExpire getFirstItemRequestToExpire;
        private readonly DeleteItemRequest deleteItemRequest;
        private readonly IScheduler scheduler;
        /// <summary>
        /// Holds the single pending expiry timer. Assigning it disposes the previous timer, so a
        /// new Check always replaces the old schedule rather than adding to it.
        /// </summary>
        private readonly SerialDisposable nextExpiry = new SerialDisposable();

        public ListenToItemRequestExpires(IObservable<ItemRequestEvent> itemRequestChanges,
            GetAllItemRequestExpired getAllItemRequestExpired, GetFirstItemRequestToExpire getFirstItemRequestToExpire,
            DeleteItemRequest deleteItemRequest, IScheduler scheduler)
        {
            this.itemRequestChanges = itemRequestChanges;
            this.getAllItemRequestExpired = getAllItemRequestExpired;
            this.getFirstItemRequestToExpire = getFirstItemRequestToExpire;
            this.deleteItemRequest = deleteItemRequest;
            this.scheduler = scheduler;
        }

        public void Start()
        {
            itemRequestChanges.Where(e => e.IsItemRequestUpdated()).Subscribe(_ => Check());
        }

        private void Check()
        {
            getAllItemRequestExpired.Execute()
                .Subscribe(expired => deleteItemRequest.Execute(expired.Select(i => i.Id), DeleteReason.Expired));
            // An empty Maybe sets the timer to null, which disposes any pending timer.
            getFirstItemRequestToExpire.Execute().Subscribe(first => first.Match(ScheduleExpiry, () => nextExpiry.Disposable = null));
        }

        private void ScheduleExpiry(ItemRequest itemRequest)
        {
            // Example: ExpiresAt 10:00:05 read at 10:00:00 gives a 5-second timer. An ExpiresAt
            // already past gives a negative span, which is clamped to zero so the timer fires at
            // once.
            var dueTime = itemRequest.ExpiresAt - DateTimeHelper.Now();
            nextExpiry.Disposable = Observable.Timer(dueTime < TimeSpan.Zero ? TimeSpan.Zero : dueTime, scheduler)
                .Subscribe(_ =>
                {
                    deleteItemRequest.Execute(new[] {itemRequest.Id}, DeleteReason.Expired);
                    // Checking again after the delete finds the next request to wait for, keeping
                    // the chain going.
                    Check();
                });
        }
    }
}
