/*
 * Builds the "nav_clan_info" analytics event from referral, type, search-result position and
 * location, passing each value through unchanged; the position stays an int property. Create
 * returns a base ClanAnalyticsEvent rather than this subclass.
 */
using Almenix.Core.Domain.Clans;

namespace Almenix.Core.Domain.Clans.Events
{
    public class ViewClanInfoAnalyticsEvent : ClanAnalyticsEvent
    {
        private static readonly string EventName = "nav_clan_info";

        public ViewClanInfoAnalyticsEvent()
        {
        }

        public static ClanAnalyticsEvent Create(string referral, string type, int searchResultPosition, string location)
        {
            ClanAnalyticsEvent result = new ClanAnalyticsEvent
            {
                Name = EventName
            };

            result.AddProperty("referral", referral);
            result.AddProperty("type", type);
            result.AddProperty("search_result_position", searchResultPosition);
            result.AddProperty("location", location);

            return result;
        }
    }
}
