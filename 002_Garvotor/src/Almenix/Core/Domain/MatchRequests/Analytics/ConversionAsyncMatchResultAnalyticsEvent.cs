/*
 * Builds the "async_match_result" analytics event tagging a clan id with a result string.
 * ResultSuccess is the provided success value; any other result string is passed through
 * unchecked.
 */
using Almenix.Core.Domain.Clans.Events;

namespace Almenix.Core.Domain.MatchRequests.Analytics
{
    public static class ConversionAsyncMatchResultAnalyticsEvent
    {
        public const string EventName = "async_match_result";
        public const string ResultSuccess = "succeed";

        public static ClanAnalyticsEvent Create(string clanId, string result)
        {
            ClanAnalyticsEvent analyticsEvent = new ClanAnalyticsEvent
            {
                Name = EventName
            };

            analyticsEvent.AddProperty("clan_id", clanId);
            analyticsEvent.AddProperty("result", result);

            return analyticsEvent;
        }
    }
}
