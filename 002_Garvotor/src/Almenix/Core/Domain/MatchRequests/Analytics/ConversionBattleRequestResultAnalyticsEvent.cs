/*
 * Builds the "con_battle_request_result" analytics event from the connected-user count, the clan
 * id and an outcome.
 */
using Almenix.Core.Domain.Clans.Events;

namespace Almenix.Core.Domain.MatchRequests.Analytics
{
    public class ConversionBattleRequestResultAnalyticsEvent
    {
        private const string EventName = "con_battle_request_result";

        /// <summary>
        /// These constants are suggested values for Create's result argument. Create sends whatever
        /// string it is given, so adding a new outcome needs no change to Create.
        /// </summary>
        public const string RESULT_SUCCESS = "succeed";
        public const string RESULT_CANCEL = "cancel";
        public const string RESULT_EXPIRED = "expired";

        public ConversionBattleRequestResultAnalyticsEvent()
        {
        }

        public static ClanAnalyticsEvent Create(int connectedUsers, string clanId, string result)
        {
            ClanAnalyticsEvent analyticsEvent = new ClanAnalyticsEvent
            {
                Name = EventName
            };

            analyticsEvent.AddProperty("connected_users", connectedUsers);
            analyticsEvent.AddProperty("clan_id", clanId);
            analyticsEvent.AddProperty("result", result);

            return analyticsEvent;
        }
    }
}
