/*
 * Declares the streaks-mode calls to fetch a challenge, start a game for a language code and send
 * the player's guesses with the consumables used, each returning an observable.
 */
using System.Collections.Generic;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.StreaksMode.Core.Domain;
using UniRx;

namespace Garvotor.Sylania.StreaksMode.Infrastructure
{
    public interface StreaksModeGateway
    {
        IObservable<Challenge> GetChallenge();

        IObservable<StreaksModeGame> StartGame(string languageCode);

        IObservable<StageState> SendGuesses(string languageCode, IEnumerable<PlayerGuess> guesses,
            List<ConsumableUsed> consumablesUsed);
    }
}
