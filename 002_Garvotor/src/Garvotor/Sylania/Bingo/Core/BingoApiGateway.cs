/*
 * Bingo server calls. CollectReward emits BingoRewards. SendGuesses takes the answers together
 * with the consumable currency amounts and emits Unit.
 */
using UniRx;

using Garvotor.Sylania.Bingo.Core.Domain;

namespace Garvotor.Sylania.Bingo.Core
{
    public interface BingoApiGateway
    {
        IObservable<BingoRewards> CollectReward();

        IObservable<UniRx.Unit> SendGuesses(System.Collections.Generic.IEnumerable<BingoAnswer> answers, System.Collections.Generic.IEnumerable<BingoCurrencyAmount> consumables);
    }
}
