/*
 * Builds the analytics event for joining a clan, with member count, referral, search result
 * position and role.
 */
namespace Almenix.Core.Domain.Clans.Events
{
    public class ConversionJoinClanAnalyticsEvent : ClanAnalyticsEvent
    {
        private static readonly string EventName = "con_join_clan";

        public ConversionJoinClanAnalyticsEvent()
        {
        }

        public static ClanAnalyticsEvent Create(int membersCount, string referral, int searchResultPosition, string role)
        {
            var analyticsEvent = new ConversionJoinClanAnalyticsEvent {Name = EventName};
            // The two ints land in the number properties and go out through SetLong; referral and
            // role are strings.
            analyticsEvent.AddProperty("members", membersCount);
            analyticsEvent.AddProperty("referral", referral);
            analyticsEvent.AddProperty("search_result_position", searchResultPosition);
            analyticsEvent.AddProperty("role", role);
            return analyticsEvent;
        }
    }
}
