/*
 * Builds the navigation analytics event for picking a clan badge, recording the badge and the
 * action taken as string properties.
 */
namespace Almenix.Core.Domain.Clans.Events
{
    public class NavigationPickBadgeAnalyticsEvent : ClanAnalyticsEvent
    {
        private static readonly string EventName = "nav_pick_badge";

        public NavigationPickBadgeAnalyticsEvent()
        {
        }

        public static ClanAnalyticsEvent Create(string badge, string action)
        {
            var analyticsEvent = new ClanAnalyticsEvent {Name = EventName};
            analyticsEvent.AddProperty("badge", badge);
            analyticsEvent.AddProperty("action", action);
            return analyticsEvent;
        }
    }
}
