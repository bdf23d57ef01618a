/*
 * Builds the "con_battle_request" analytics event from the number of connected users, kept as an
 * int property, and the clan id. The class itself is not a ClanAnalyticsEvent; only Create's
 * result is.
 */
using Almenix.Core.Domain.Clans.Events;
using Almenix.Core.Domain.MatchRequests.Analytics;

namespace Almenix.Core.Domain.MatchRequests.Analytics
{
    public class ConversionBattleRequestAnalyticsEvent
    {
        private const string EventName = "con_battle_request";

        public ConversionBattleRequestAnalyticsEvent()
        {
        }

        public static ClanAnalyticsEvent Create(int connectedUsers, string clanId)
        {
            ClanAnalyticsEvent analyticsEvent = new ClanAnalyticsEvent
            {
                Name = EventName
            };

            analyticsEvent.AddProperty("connected_users", connectedUsers);
            analyticsEvent.AddProperty("clan_id", clanId);

            return analyticsEvent;
        }
    }
}
