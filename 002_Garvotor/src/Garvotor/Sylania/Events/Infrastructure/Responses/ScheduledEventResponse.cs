using Newtonsoft.Json;

namespace Garvotor.Sylania.Events.Infrastructure.Responses
{
    /// <summary>
    /// JSON shape of one upcoming event of the calendar: how long until it starts.
    /// </summary>
    public class ScheduledEventResponse
    {
        [JsonProperty("seconds_left_to_start")]
        public int SecondsLeftToStart;
    }
}
