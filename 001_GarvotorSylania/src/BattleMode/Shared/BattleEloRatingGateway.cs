/*
 * Reads the player's Elo rating asynchronously as a Maybe, and updates it synchronously.
 */
using Functional.Maybe;
using UniRx;

namespace Garvotor.Sylania.BattleMode.Shared
{
    public interface BattleEloRatingGateway
    {
        IObservable<Maybe<BattlePlayerEloRating>> FindEloRating();
        void UpdateElo(BattlePlayerEloRating eloRating);
    }
}
