/*
 * Asynchronous contract for events: fetching the calendar, starting or completing a challenge by
 * event id, and claiming a tickets gift. Each result arrives as an observable.
 */
using Garvotor.Sylania.Events.Core.Domain;
using UniRx;

namespace Garvotor.Sylania.Events.Core.Domain
{
    public interface EventsApiGateway
    {
        IObservable<EventsCalendar> RetrieveEventsCalendar();
        IObservable<ActiveEvent> CompleteChallenge(int eventId);
        IObservable<ActiveEvent> StartChallenge(int eventId);
        IObservable<TicketGiftReward> ClaimTicketsGiftReward();
    }
}
