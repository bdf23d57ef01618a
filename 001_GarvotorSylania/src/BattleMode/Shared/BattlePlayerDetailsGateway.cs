/*
 * The current player id for battle mode, as a Maybe, so an empty value must be handled.
 */
using Functional.Maybe;

namespace Garvotor.Sylania.BattleMode.Shared
{
    public interface BattlePlayerDetailsGateway
    {
        Maybe<long> GetId();
    }
}
