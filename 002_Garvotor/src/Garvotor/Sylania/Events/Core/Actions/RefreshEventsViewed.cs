/*
 * Marks every active event in the given calendar as viewed by storing their ids in the badge
 * repository. ShouldShowEventsBadge compares the calendar against these stored ids to decide
 * whether the badge shows.
 */
using System.Linq;
using Garvotor.Sylania.Events.Core.Domain;

namespace Garvotor.Sylania.Events.Core.Actions
{
    public class RefreshEventsViewed
    {
        private readonly EventsBadgeRepository eventsBadgeRepository;

        public RefreshEventsViewed(EventsBadgeRepository eventsBadgeRepository)
        {
            this.eventsBadgeRepository = eventsBadgeRepository;
        }

        public void Execute(EventsCalendar eventsCalendar)
        {
            var eventsIds = eventsCalendar
                .GetActiveEvents()
                .Select(activeEvent => activeEvent.EventId)
                .ToList();

            eventsBadgeRepository.Put(eventsIds);
        }
    }
}
