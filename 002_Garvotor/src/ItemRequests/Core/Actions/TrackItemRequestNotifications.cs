/*
 * Whenever the wait before a new request changes, builds two notifications on the given scheduler.
 * One marks the moment asking is available again; the reminder comes a configured delay after
 * that.
 */
using System;
using ItemRequests.Core.Domain;
using ItemRequests.Core.Utils;
using UniRx;

namespace ItemRequests.Core.Actions
{
    /// <summary>
    /// When the wait for a new request changes, makes the two notifications: asking is available
    /// again, and the reminder a configured delay later.
    /// </summary>
    public class TrackItemRequestNotifications : Startable
    {
        private readonly IObservable<ItemRequestRemainingTimeChangedEvent> remainingTimeChanges;
        private readonly CreateItemRequestNotification createItemRequestNotification;
        private readonly IScheduler scheduler;

        public TrackItemRequestNotifications(IObservable<ItemRequestRemainingTimeChangedEvent> remainingTimeChanges,
            CreateItemRequestNotification createItemRequestNotification, IScheduler scheduler)
        {
            this.remainingTimeChanges = remainingTimeChanges;
            this.createItemRequestNotification = createItemRequestNotification;
            this.scheduler = scheduler;
        }

        public void Start()
        {
            remainingTimeChanges.ObserveOn(scheduler).Subscribe(Create);
        }

        private void Create(ItemRequestRemainingTimeChangedEvent e)
        {
            // Local now plus the remaining milliseconds. For example, 90,000 ms at 10:00:00 gives
            // 10:01:30. The reminder adds ItemRequestCreationAvailableReminderDelayInMillis to
            // that.
            var available = DateTimeHelper.Now().AddMilliseconds(e.TimeToNextItemRequestCreationInMillis);
            // Subscribe() with no handlers drives each Execute chain, so Put runs and the observer
            // is told; the results are ignored.
            createItemRequestNotification.Execute(new ItemRequestNotification(
                ItemRequestNotification.NotificationType.ItemRequestCreationAvailable, available)).Subscribe();
            createItemRequestNotification.Execute(new ItemRequestNotification(
                ItemRequestNotification.NotificationType.ItemRequestCreationAvailableReminder,
                available.AddMilliseconds(Configuration.ItemRequestCreationAvailableReminderDelayInMillis))).Subscribe();
        }
    }
}
