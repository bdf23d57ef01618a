/*
 * Builds the "con_battle_received" analytics event recording how a received battle request ended,
 * plus the clan id. Create takes the result first and the clan id second, the reverse of the other
 * conversion events.
 */
using Almenix.Core.Domain.Clans.Events;

namespace Almenix.Core.Domain.MatchRequests.Events
{
    public class ConversionBattleReceivedAnalyticsEvent
    {
        private const string EventName = "con_battle_received";

        /// <summary>
        /// These are the expected values for result, but Create does not validate them.
        /// </summary>
        public const string RESULT_DISMISS = "dismiss";
        public const string RESULT_ACCEPT = "accept";
        public const string RESULT_EXPIRED = "expired";

        public ConversionBattleReceivedAnalyticsEvent()
        {
        }

        public static ClanAnalyticsEvent Create(string result, string clanId)
        {
            ClanAnalyticsEvent analyticsEvent = new ClanAnalyticsEvent
            {
                Name = EventName
            };

            analyticsEvent.AddProperty("result", result);
            analyticsEvent.AddProperty("clan_id", clanId);

            return analyticsEvent;
        }
    }
}
