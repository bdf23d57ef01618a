/*
 * Returns the player's id as a Maybe, so the id may be absent.
 */
using Functional.Maybe;

namespace Garvotor.Sylania.Events.Shared
{
    public interface EventsPlayerDetailsGateway
    {
        Maybe<long> GetId();
    }
}
