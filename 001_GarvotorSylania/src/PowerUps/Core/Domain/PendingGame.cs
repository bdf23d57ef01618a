/*
 * Holds the guesses recorded for one game, changing by returning new instances. It converts to a
 * persistible form by serializing each guess.
 */
using Garvotor.Sylania.ClassicMode.Core.Actions.Messages;
using Garvotor.Sylania.ClassicMode.Core.Infrastructure;
using System.Collections.Generic;
using System.Linq;

namespace Garvotor.Sylania.PowerUps.Core.Domain
{
    public class PendingGame
    {
        public PendingGame(long gameId)
        {
            GameId = gameId;
            Guesses = new List<PlayerGuess>();
        }

        public PendingGame(long gameId, List<PlayerGuess> guesses)
        {
            GameId = gameId;
            // The given list is stored as is, not copied.
            Guesses = guesses;
        }

        public long GameId { get; private set; }
        public List<PlayerGuess> Guesses { get; private set; }

        public PendingGame AddGuess(PlayerGuess guess)
        {
            // The list is copied first, so the current instance and its list stay unchanged. Only
            // the returned PendingGame holds the new guess.
            var guesses = new List<PlayerGuess>(Guesses);
            guesses.Add(guess);
            return new PendingGame(GameId, guesses);
        }

        public bool HasPendingGuesses()
        {
            return Guesses.Count > 0;
        }

        public PendingGamePersistible Serialize()
        {
            // Guesses are serialized in list order, and an empty list gives an empty persistible
            // list.
            return new PendingGamePersistible(GameId, Guesses.Select(guess => guess.Serialize()).ToList());
        }
    }
}
