/*
 * Builds the analytics event named con_item_help, carrying the item and tag of a contribution as
 * properties, as a new instance per call.
 */
namespace ItemRequests.Core.Events
{
    public class ConversionItemRequestContributeAnalyticEvent : ItemRequestAnalyticsEvent
    {
        private static readonly string EventName = "con_item_help";

        public static ItemRequestAnalyticsEvent Create(string item, string tag)
        {
            var conversionCreateItemRequestEvent = new ConversionItemRequestContributeAnalyticEvent {Name = EventName};
            conversionCreateItemRequestEvent.AddProperty("item", item);
            conversionCreateItemRequestEvent.AddProperty("tag", tag);
            return conversionCreateItemRequestEvent;
        }
    }
}
