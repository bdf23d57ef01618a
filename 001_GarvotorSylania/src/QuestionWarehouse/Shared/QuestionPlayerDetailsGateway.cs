/*
 * Returns the player's id, or nothing, as a Maybe.
 */
using Functional.Maybe;

namespace Garvotor.Sylania.QuestionWarehouse.Shared
{
    public interface QuestionPlayerDetailsGateway
    {
        Maybe<long> GetId();
    }
}
