/*
 * Remote battle operations, each returning an observable: starting a game, starting a streak,
 * sending answers and consumables to update a game, retrieving a game and finishing the reward.
 */
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.Shared.Core.Domain;
using Functional.Maybe;
using System.Collections.Generic;
using UniRx;

namespace Garvotor.Sylania.BattleMode.Core.Domain
{
    public interface BattleGateway
    {
        /// <summary>
        /// StartGame takes the mode as a string, while the other methods take BattleMatchMode.
        /// Callers must supply the string form themselves.
        /// </summary>
        IObservable<BattleGame> StartGame(string languageCode, string battleMode);
        IObservable<Unit> StartStreak(BattleMatchMode battleMode, Category category);
        IObservable<BattleGame> UpdateGame(BattleMatchMode battleMode, Category category, string language,
            List<BattleAnswer> answers, List<ConsumableUsed> consumables);

        /// <summary>
        /// A missing game arrives as an empty Maybe rather than as an error.
        /// </summary>
        IObservable<Maybe<BattleGame>> RetrieveGame(BattleMatchMode battleMatchMode);

        IObservable<Unit> FinishReward(BattleMatchMode battleMode);
    }
}
