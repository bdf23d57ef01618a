/*
 * Local store of battle games. Get and Clear select a game by match mode, while Put takes only the
 * game.
 */
using Functional.Maybe;

namespace Garvotor.Sylania.BattleMode.Core.Domain
{
    public interface BattleRepository
    {
        Maybe<BattleGame> Get(BattleMatchMode battleMatchMode);
        void Put(BattleGame battle);
        void Clear(BattleMatchMode battleMatchMode);
    }

}
