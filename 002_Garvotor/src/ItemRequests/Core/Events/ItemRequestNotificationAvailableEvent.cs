/*
 * Builds the analytics event sent for a local notification, named "nav_local_notification_sent",
 * with the notification type and referral as string properties.
 */
using System;

namespace  ItemRequests.Core.Events
{
    /**
     * Event to track receiving notification and its respective type
     */
    public class ItemRequestNotificationAvailableEvent : ItemRequestAnalyticsEvent {
        private static readonly String EventName = "nav_local_notification_sent";

        /// <summary>
        /// Returns a plain ItemRequestAnalyticsEvent, not an instance of this subclass.
        /// </summary>
        public static ItemRequestAnalyticsEvent Create(string type, string referral) {
            var analyticsEvent = new ItemRequestAnalyticsEvent {Name = EventName};
            analyticsEvent.AddProperty("notification_type", type);
            analyticsEvent.AddProperty("notification_referral", referral);
            
            return analyticsEvent;
        }
    }
}
