/*
 * Persists at most one in-progress game as a JSON string in Unity PlayerPrefs under a single key.
 * Start replaces any stored game with a fresh one for the given id, and Clear deletes the key.
 * AddPlayerGuess reads the game back, appends a guess and writes the result over the old string.
 * Reading goes through PendingGamePersistible, so the shape written by PendingGame.Serialize must
 * deserialize into that type.
 */
using Garvotor.Sylania.ClassicMode.Core.Actions.Messages;
using Garvotor.Sylania.PowerUps.Core.Domain;
using Functional.Maybe;
using Newtonsoft.Json;
using UnityEngine;
using static Functional.Maybe.MaybeConvertions;
using static Functional.Maybe.MaybeSideEffects;

namespace Garvotor.Sylania.ClassicMode.Core.Infrastructure
{
    public class UnityPendingGameRepository : PendingGameRepository
    {
        private const string PendingGameKey = "PendingGame";

        public UnityPendingGameRepository()
        {
        }

        public Maybe<PendingGame> Find()
        {
            if (!PlayerPrefs.HasKey(PendingGameKey))
            {
                return Maybe<PendingGame>.Nothing;
            }

            return GetPendingGame().ToMaybe();
        }

        private PendingGame GetPendingGame()
        {
            var jsonText = PlayerPrefs.GetString(PendingGameKey);
            var pendingGame = JsonConvert.DeserializeObject<PendingGamePersistible>(jsonText);
            return pendingGame.ToPendingGame();
        }

        public void Start(long gameId)
        {
            Clear();
            var pendingGame = new PendingGame(gameId);
            PlayerPrefs.SetString(PendingGameKey, SerializePendingGame(pendingGame));
        }

        public void AddPlayerGuess(PlayerGuess guess)
        {
            // When no game is stored the guess is dropped without any error, so Start must run
            // first.
            Find().Do(pendingGame =>
            {
                var newPendingGame = pendingGame.AddGuess(guess);
                PlayerPrefs.SetString(PendingGameKey, SerializePendingGame(newPendingGame));
            });
        }

        public void Clear()
        {
            PlayerPrefs.DeleteKey(PendingGameKey);
        }

        private static string SerializePendingGame(PendingGame pendingGame)
        {
            return JsonConvert.SerializeObject(pendingGame.Serialize());
        }
    }
}
