/*
 * Maps the events calendar JSON into an EventsCalendar that holds the active events and the time
 * until the nearest scheduled event. Missing lists are treated as empty.
 */
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.Events.Core.Domain;
using Garvotor.Sylania.Events.Core.Domain.Exceptions;
using Functional.Maybe;
using Newtonsoft.Json;

namespace Garvotor.Sylania.Events.Infrastructure.Responses
{
    public class EventsCalendarResponse
    {
        [JsonProperty("active_events")]
        public List<ActiveEventResponse> ActiveEvents;

        [JsonProperty("scheduled_next_events")]
        public List<ScheduledEventResponse> ScheduledEvents;

        public EventsCalendar ToEventsCalendar(Dictionary<string, Currency> availableRetryPrices, Dictionary<string, Currency> availableChallengeRewards, Dictionary<string, Currency> availableEventRewards)
        {
            // A missing JSON key leaves the list null, so both lists are replaced before use. This
            // also mutates the response object.
            ActiveEvents = ActiveEvents ?? new List<ActiveEventResponse>();
            ScheduledEvents = ScheduledEvents ?? new List<ScheduledEventResponse>();

            var activeEvents = new List<ActiveEvent>();

            // The conversion is all-or-nothing. With three events where the second has an unknown
            // game type, ToList aborts and the calendar gets zero active events, not two.
            // Exceptions not caught below, such as KeyNotFoundException from the status mapping,
            // still propagate.
            try
            {
                activeEvents = ActiveEvents.Select(activeEventResponse => activeEventResponse.ToActiveEvent(availableRetryPrices, availableChallengeRewards, availableEventRewards)).ToList();
            }
            catch (InvalidGameMechanicException) { }
            catch (InvalidGameMechanicConfigurationException) { }
            catch (InvalidCurrencyException) { }

            // Takes the smallest start delay. For example, scheduled events starting in 600 and
            // 120 seconds give Just 120, and an empty list gives Nothing.
            var timeUntilNextEvent = ScheduledEvents.Any() ? ScheduledEvents.Min(value => value.SecondsLeftToStart).ToMaybe() : Maybe<int>.Nothing;

            return new EventsCalendar(activeEvents, timeUntilNextEvent);
        }

        public static EventsCalendarResponse Deserialize(string response)
        {
            return JsonConvert.DeserializeObject<EventsCalendarResponse>(response);
        }
    }
}
