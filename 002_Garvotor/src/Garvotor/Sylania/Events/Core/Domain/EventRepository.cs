/*
 * Stores one ActiveEvent and reads it back as a Maybe that may be empty.
 */
using Functional.Maybe;

namespace Garvotor.Sylania.Events.Core.Domain
{
    public interface EventRepository
    {
        void Set(ActiveEvent activeEvent);
        Maybe<ActiveEvent> Get();
    }
}
