/*
 * Decides whether the events badge should show. It collects the ids of the calendar's active
 * events and returns true when they are not all among the ids that RefreshEventsViewed stored as
 * viewed.
 */
using System.Linq;
using Garvotor.FP;
using Garvotor.Sylania.Events.Core.Domain;

namespace Garvotor.Sylania.Events.Core.Actions
{
    public class ShouldShowEventsBadge
    {
        private readonly EventsBadgeRepository eventsBadgeRepository;

        public ShouldShowEventsBadge(EventsBadgeRepository eventsBadgeRepository)
        {
            this.eventsBadgeRepository = eventsBadgeRepository;
        }

        public bool Execute(EventsCalendar eventsCalendar)
        {
            var eventsIdsViewed = eventsBadgeRepository.Find();
            var eventsIds = eventsCalendar
                .GetActiveEvents()
                .Select(activeEvent => activeEvent.EventId)
                .ToList();

            return !FPUtils.ContainsAll(eventsIdsViewed, eventsIds);
        }
    }
}
