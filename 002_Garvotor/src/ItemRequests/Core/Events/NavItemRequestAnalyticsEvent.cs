/*
 * Builds the "nav_item_request" analytics event in two forms. Both set the referral property and a
 * user_with_clan property of "yes" or "no"; one also tags the area shown, the other the number of
 * available requests. Each Create call returns a new instance.
 */
using SocialModule.Presentation.Analytics;

namespace ItemRequests.Core.Events {

    public class NavItemRequestAnalyticsEvent : SocialModuleAnalyticsEvent {
        static readonly string EventName = "nav_item_request";

        public enum AreaType { TAB }

        public NavItemRequestAnalyticsEvent() {}

        /// <summary>
        /// The item request area was shown: which area, from where, and whether the user has a clan.
        /// </summary>
        public static SocialModuleAnalyticsEvent Create(AreaType area, string referral, bool userHasClan) {
            var analyticsEvent = new NavItemRequestAnalyticsEvent();
            analyticsEvent.Name = EventName;
            // The enum name is lowercased, so AreaType.TAB is sent as "tab".
            analyticsEvent.AddProperty("area", area.ToString().ToLower());
            analyticsEvent.AddProperty("referral", referral);
            analyticsEvent.AddProperty("user_with_clan", userHasClan ? "yes" : "no");
            return analyticsEvent;
        }

        public static SocialModuleAnalyticsEvent Create(int availableRequests, string referral, bool userHasClan) {
            var analyticsEvent = new NavItemRequestAnalyticsEvent();
            analyticsEvent.Name = EventName;
            // Passed as an int, unlike the string properties.
            analyticsEvent.AddProperty("available_requests", availableRequests);
            analyticsEvent.AddProperty("referral", referral);
            analyticsEvent.AddProperty("user_with_clan", userHasClan ? "yes" : "no");
            return analyticsEvent;
        }
    }
}
