/*
 * Holds the list of active events as received, plus an optional time until the next event. The
 * current event is the first in the list, so an empty list means there is no current event and
 * IsThereAnyActiveEvent returns false.
 */
using Functional.Maybe;
using System.Collections.Generic;

namespace Garvotor.Sylania.Events.Core.Domain
{
    public class EventsCalendar
    {
        private readonly List<ActiveEvent> activeEvents;

        public EventsCalendar(List<ActiveEvent> activeEvents, Maybe<int> timeUntilTimeUntilNextEvent)
        {
            TimeUntilNextEvent = timeUntilTimeUntilNextEvent;
            this.activeEvents = activeEvents;
        }

        public Maybe<int> TimeUntilNextEvent { get; private set; }

        public Maybe<ActiveEvent> GetCurrentEvent()
        {
            return activeEvents.FirstMaybe();
        }

        public bool IsThereAnyActiveEvent()
        {
            return GetCurrentEvent().HasValue;
        }

        public IEnumerable<ActiveEvent> GetActiveEvents()
        {
            return activeEvents;
        }
    }
}
