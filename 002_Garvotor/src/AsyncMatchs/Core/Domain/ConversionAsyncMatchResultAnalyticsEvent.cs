/*
 * Builds the clan analytics event that reports an async match result. The event is named by
 * EventName and carries the clan id and the result string as its "clan_id" and "result"
 * properties.
 */
using Almenix.Core.Domain.Clans.Events;

namespace AsyncMatchs.Core.Domain
{
    public static class ConversionAsyncMatchResultAnalyticsEvent
    {
        public const string EventName = "async_match_result";
        /// <summary>
        /// Result value that ProcessAsyncMatchCreated sends for every created match.
        /// </summary>
        public const string ResultSuccess = "succeed";

        public static ClanAnalyticsEvent Create(string clanId, string result)
        {
            var clanAnalyticsEvent = new ClanAnalyticsEvent
            {
                Name = EventName
            };
            clanAnalyticsEvent.AddProperty("clan_id", clanId);
            clanAnalyticsEvent.AddProperty("result", result);
            
            return clanAnalyticsEvent;
        }
    }
}
