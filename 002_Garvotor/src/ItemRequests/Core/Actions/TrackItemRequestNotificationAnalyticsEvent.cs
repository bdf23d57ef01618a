/*
 * Turns a notification type and a referral into a notification-available analytics event and
 * pushes it into the subject supplied at construction, where that subject's subscribers receive
 * it.
 */
using ItemRequests.Core.Events;
using UniRx;

namespace ItemRequests.Core.Actions
{
    public class TrackItemRequestNotificationAnalyticsEvent
    {
        private readonly ISubject<AnalyticsEvent> itemRequestAnalyticsEventsSubject;

        public TrackItemRequestNotificationAnalyticsEvent(ISubject<AnalyticsEvent> itemRequestAnalyticsEventsSubject)
        {
            this.itemRequestAnalyticsEventsSubject = itemRequestAnalyticsEventsSubject;
        }

        public void Execute(string type, string referral)
        {
            itemRequestAnalyticsEventsSubject.OnNext(ItemRequestNotificationAvailableEvent.Create(type, referral));
        }
    }
}
