/*
 * Fetches the events calendar from the API gateway and passes each emitted calendar on to
 * subscribers unchanged. As a side effect, it caches the calendar's current event in the in-memory
 * event repository. A calendar with no events leaves the repository as it was.
 */
using Garvotor.Sylania.Events.Core.Domain;
using Garvotor.Sylania.Events.Infrastructure;
using Functional.Maybe;
using UniRx;

namespace Garvotor.Sylania.Events.Core.Actions
{
    public class RetrieveEventsCalendar
    {
        private readonly EventsApiGateway apiGateway;
        private readonly InMemoryEventRepository eventRepository;

        public RetrieveEventsCalendar(EventsApiGateway apiGateway, InMemoryEventRepository eventRepository)
        {
            this.apiGateway = apiGateway;
            this.eventRepository = eventRepository;
        }

        public IObservable<EventsCalendar> Execute()
        {
            return apiGateway.RetrieveEventsCalendar()
                .Do(SaveCurrentEvent);
        }

        private void SaveCurrentEvent(EventsCalendar calendar)
        {
            calendar.GetCurrentEvent().Do(eventRepository.Set);
        }
    }
}
