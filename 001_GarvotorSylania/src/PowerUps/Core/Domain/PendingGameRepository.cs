/*
 * Pending game storage. Start takes a game id and AddPlayerGuess records guesses. Find takes no id
 * and returns a single Maybe, and Clear empties the store.
 */
using Garvotor.Sylania.ClassicMode.Core.Actions.Messages;
using Garvotor.Sylania.Inventory.Core.Domain;
using Newtonsoft.Json;
using Functional.Maybe;

namespace Garvotor.Sylania.PowerUps.Core.Domain
{
    public interface PendingGameRepository
    {
        Maybe<PendingGame> Find();
        void Clear();
        void Start(long gameId);
        void AddPlayerGuess(PlayerGuess guess);
    }
}
