/*
 * Builds the analytics event for creating a clan, recording its type, location, name, description
 * and badge as string properties.
 */
namespace Almenix.Core.Domain.Clans.Events
{
    public class ConversionCreateClanAnalyticsEvent : ClanAnalyticsEvent
    {
        private static readonly string EventName = "con_create_clan";

        public ConversionCreateClanAnalyticsEvent()
        {
        }

        public static ClanAnalyticsEvent Create(string clanType, string location, string clanName,
            string clanDescription, string clanBadge)
        {
            // Unlike the copy-code event, the result is an instance of this subclass, so a type
            // check on it sees ConversionCreateClanAnalyticsEvent.
            var analyticsEvent = new ConversionCreateClanAnalyticsEvent {Name = EventName};
            analyticsEvent.AddProperty("clan_type", clanType);
            analyticsEvent.AddProperty("clan_location", location);
            analyticsEvent.AddProperty("clan_name", clanName);
            analyticsEvent.AddProperty("clan_description", clanDescription);
            analyticsEvent.AddProperty("clan_badge", clanBadge);
            return analyticsEvent;
        }
    }
}
