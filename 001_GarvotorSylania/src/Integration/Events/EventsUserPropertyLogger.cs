using Garvotor.Sylania.Events.Shared;
using Garvotor.Sylania.Shared.Infrastructure;

namespace Garvotor.Sylania.Integration.Events
{
    /// <summary>
    /// Tags the player in metrics with whether events are on for them.
    /// </summary>
    public class EventsUserPropertyLogger : EventUserPropertyLogger
    {
        private readonly Metrics metrics;

        public EventsUserPropertyLogger(Metrics metrics)
        {
            this.metrics = metrics;
        }

        public void SetEventEnabledProperty(bool isEventEnable)
        {
            metrics.SetUserProperty("events_enabled", isEventEnable);
        }
    }
}
