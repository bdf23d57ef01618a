/*
 * Builds the con_item_request_result analytics event, which reports an item request's final
 * status, tag and item, a bucketed completion time, and parts received as a "received / max"
 * string.
 */
namespace ItemRequests.Core.Events
{
    public class ConversionItemRequestResultAnalyticEvent : ItemRequestAnalyticsEvent
    {
        private static readonly string EventName = "con_item_request_result";

        public static AnalyticsEvent Create(string status, long completionTimeInMillis, string tag, int contributions, 
            int maxContributions, string ItemId)
        {
            var conversionCreateItemRequestEvent = new ConversionItemRequestResultAnalyticEvent {Name = EventName};
            conversionCreateItemRequestEvent.AddProperty("result", status);
            conversionCreateItemRequestEvent.AddProperty("completion_time", CalculateRangeFromMillis(completionTimeInMillis));
            conversionCreateItemRequestEvent.AddProperty("tag", tag);
            // Example: 3 contributions out of a maximum of 5 gives "3 / 5".
            conversionCreateItemRequestEvent.AddProperty("parts_received", contributions + " / " + maxContributions);
            conversionCreateItemRequestEvent.AddProperty("item", ItemId);
            return conversionCreateItemRequestEvent;
        }

        private static string CalculateRangeFromMillis(long completionTimeInMillis)
        {
            // Integer division truncates toward zero: 59,999 ms is 0 minutes, and 3,659,999 ms is
            // 60 minutes.
            var completionTimeInMinutes = completionTimeInMillis / 1000 / 60;

            // Upper bounds are inclusive: 10 minutes gives "0-10 min", 11 gives "10-30 min", and
            // 45 gives "30-60 min".
            if (completionTimeInMinutes <= 60)
            {
                if (completionTimeInMinutes <= 10)
                {
                    return "0-10 min";
                }

                if (completionTimeInMinutes <= 30)
                {
                    return "10-30 min";
                }

                return "30-60 min";
            }

            // Hours truncate too: 61 to 239 minutes give 1 to 3 hours, so "1-3 hours", while 240
            // minutes gives "3-6 hours".
            var completionTimeInHours = completionTimeInMinutes / 60;
            if (completionTimeInHours <= 3)
            {
                return "1-3 hours";
            }
            if (completionTimeInHours <= 6)
            {
                return "3-6 hours";
            }
            if (completionTimeInHours <= 10)
            {
                return "6-10 hours";
            }
            return "+24 hours";
        }
    }
}
