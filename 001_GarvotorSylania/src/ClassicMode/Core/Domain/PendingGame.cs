/*
 * Holds the guesses queued for one game. AddGuess leaves the instance unchanged and returns a new
 * one with a copied list plus the guess, and Serialize converts everything into a
 * PendingGamePersistible.
 */
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.ClassicMode.Core.Actions.Messages;
using Garvotor.Sylania.ClassicMode.Core.Infrastructure;

namespace Garvotor.Sylania.ClassicMode.Core.Domain
{
    public class PendingGame
    {
        public PendingGame(long gameId)
        {
            GameId = gameId;
            Guesses = new List<PlayerGuess>();
        }

        /// <summary>
        /// Stores the given list itself, not a copy.
        /// </summary>
        public PendingGame(long gameId, List<PlayerGuess> guesses)
        {
            this.GameId = gameId;
            this.Guesses = guesses;
        }

        public long GameId { get; private set; }
        
        public List<PlayerGuess> Guesses { get; private set; }

        public PendingGame AddGuess(PlayerGuess guess)
        {
            // Copying first keeps the current instance's list unchanged.
            var newGuesses = new List<PlayerGuess>(Guesses);
            newGuesses.Add(guess);
            return new PendingGame(GameId, newGuesses);
        }

        /// <summary>
        /// True once at least one guess has been added.
        /// </summary>
        public bool HasPendingGuesses()
        {
            return Guesses.Count > 0;
        }

        public PendingGamePersistible Serialize()
        {
            return new PendingGamePersistible(GameId, Guesses.Select(guess => guess.Serialize()).ToList());
        }
    }
}
