/*
 * Builds the analytics event named con_item_request, with item and tag properties.
 */
namespace ItemRequests.Core.Events
{
    public class ConversionCreateItemRequestAnalyticEvent : ItemRequestAnalyticsEvent
    {
        private static readonly string EventName = "con_item_request";

        /// <summary>
        /// Each call returns a fresh event, so properties added here never leak into other events.
        /// </summary>
        public static ItemRequestAnalyticsEvent Create(string item, string tag)
        {
            var conversionCreateItemRequestEvent = new ItemRequestAnalyticsEvent {Name = EventName};
            conversionCreateItemRequestEvent.AddProperty("item", item);
            conversionCreateItemRequestEvent.AddProperty("tag", tag);
            return conversionCreateItemRequestEvent;
        }
    }
}
