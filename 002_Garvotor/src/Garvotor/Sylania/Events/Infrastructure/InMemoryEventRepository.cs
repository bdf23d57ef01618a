using Garvotor.Sylania.Events.Core.Domain;
using Functional.Maybe;

namespace Garvotor.Sylania.Events.Infrastructure
{
    /// <summary>
    /// Keeps the current event in memory for the session.
    /// </summary>
    public class InMemoryEventRepository : EventRepository
    {
        private Maybe<ActiveEvent> activeEvent = Maybe<ActiveEvent>.Nothing;

        public void Set(ActiveEvent activeEvent)
        {
            this.activeEvent = activeEvent.ToMaybe();
        }

        public Maybe<ActiveEvent> Get()
        {
            return activeEvent;
        }
    }
}
