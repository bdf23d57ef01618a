/*
 * Holds at most one pending game. Start opens it, AddPlayerGuess collects its guesses, and Clear
 * discards it.
 */
using Garvotor.Sylania.ClassicMode.Core.Actions.Messages;
using Functional.Maybe;

namespace Garvotor.Sylania.ClassicMode.Core.Domain
{
    public interface PendingGameRepository
    {
        Maybe<PendingGame> Find();
        void Clear();
        void Start(long gameId);
        void AddPlayerGuess(PlayerGuess guess);
    }
}
