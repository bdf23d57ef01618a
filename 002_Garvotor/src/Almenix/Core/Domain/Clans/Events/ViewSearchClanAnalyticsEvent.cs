/*
 * Builds the "nav_featured_clans" analytics event, whose only property is the referral string.
 * Create returns a plain ClanAnalyticsEvent rather than an instance of this class.
 */
using Almenix.Core.Domain.Clans.Events;

namespace Almenix.Core.Domain.Clans.Events
{
    public class ViewSearchClanAnalyticsEvent : ClanAnalyticsEvent
    {
        private static readonly string EventName = "nav_featured_clans";

        public ViewSearchClanAnalyticsEvent()
        {
        }

        public static ClanAnalyticsEvent Create(string referral)
        {
            ClanAnalyticsEvent result = new ClanAnalyticsEvent
            {
                Name = EventName
            };

            result.AddProperty("referral", referral);

            return result;
        }
    }
}
