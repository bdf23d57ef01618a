/*
 * Builds the "nav_create_clan" analytics event, whose only property is the referral string. Create
 * returns a plain ClanAnalyticsEvent carrying that name, not an instance of this class.
 */
using Almenix.Core.Domain.Clans.Events;

namespace Almenix.Core.Domain.Clans.Events
{
    public class ViewCreateClanAnalyticsEvent : ClanAnalyticsEvent
    {
        private static readonly string EventName = "nav_create_clan";

        public ViewCreateClanAnalyticsEvent()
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
