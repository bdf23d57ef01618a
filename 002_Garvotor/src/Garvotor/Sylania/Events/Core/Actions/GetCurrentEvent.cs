/*
 * Returns the current event as a Maybe. A cached event from the repository is used while it still
 * has seconds left; otherwise the calendar is fetched from the API gateway. A fetched event is
 * written back to the repository only when the calendar has one, so an empty calendar yields an
 * empty Maybe and leaves the cache as it was.
 */
using Garvotor.Sylania.Events.Core.Domain;
using Functional.Maybe;
using UniRx;

namespace Garvotor.Sylania.Events.Core.Actions
{
    public class GetCurrentEvent
    {
        private readonly EventsApiGateway apiGateway;
        private readonly EventRepository eventRepository;

        public GetCurrentEvent(EventsApiGateway apiGateway, EventRepository eventRepository)
        {
            this.apiGateway = apiGateway;
            this.eventRepository = eventRepository;
        }

        public IObservable<Maybe<ActiveEvent>> Execute()
        {
            return eventRepository.Get()
                .Where(HasNotExpired)
                .SelectOrElse(ToMaybe, Fetch);
        }

        private static IObservable<Maybe<ActiveEvent>> ToMaybe(ActiveEvent activeEvent)
        {
            return Observable.Return(activeEvent.ToMaybe());
        }

        private static bool HasNotExpired(ActiveEvent activeEvent)
        {
            // An event whose remaining seconds round to exactly zero counts as expired, which
            // makes Execute fetch again.
            return activeEvent.GetRemainingSeconds() > 0;
        }

        private IObservable<Maybe<ActiveEvent>> Fetch()
        {
            return apiGateway.RetrieveEventsCalendar()
                .Select(calendar => calendar.GetCurrentEvent())
                .Do(SaveWhenPresent);
        }

        private void SaveWhenPresent(Maybe<ActiveEvent> activeEvent)
        {
            activeEvent.Do(eventRepository.Set);
        }
    }
}
