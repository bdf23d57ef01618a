/*
 * Holds a pending game's id and its players' guesses in a JSON-serializable form, and rebuilds a
 * domain PendingGame by converting each stored guess.
 */
using System.Collections.Generic;
using Garvotor.Sylania.ClassicMode.Core.Actions.Messages;
using Garvotor.Sylania.PowerUps.Core.Domain;
using System.Linq;
using Newtonsoft.Json;

namespace Garvotor.Sylania.ClassicMode.Core.Infrastructure
{
    public class PendingGamePersistible
    {
        protected PendingGamePersistible()
        {
        }

        public PendingGamePersistible(long gameId, List<PlayerGuessPersistible> guesses)
        {
            GameId = gameId;
            // Stores the caller's list reference itself, so later changes to that list show up
            // here.
            Guesses = guesses;
        }

        [JsonProperty("gameId")]
        public long GameId { get; private set; }

        [JsonProperty("guesses")]
        public List<PlayerGuessPersistible> Guesses { get; private set; }

        public PendingGame ToPendingGame()
        {
            // Guesses must be non-null here; each guess converts in its stored order into a new
            // list.
            return new PendingGame(GameId, Guesses.Select(guess => guess.ToPlayerGuess()).ToList());
        }
    }
}
