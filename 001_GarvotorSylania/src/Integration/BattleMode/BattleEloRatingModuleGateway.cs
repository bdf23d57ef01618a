/*
 * Translates the player's duel rating between the rating module's types and the battle module's
 * types. Reading goes through the find action and writing goes through the rating service; in both
 * directions only the numeric value is copied.
 */
using Garvotor.Sylania.BattleMode.Shared;
using Garvotor.Sylania.Rating.Core.Actions;
using Garvotor.Sylania.Rating.Core.Domain;
using Garvotor.Sylania.Rating.Core.Services;
using Functional.Maybe;
using UniRx;

namespace Garvotor.Sylania.Integration.BattleMode
{
    /// <summary>
    /// The player's duel rating: read through the rating module's action, and stored back when a
    /// battle brings a new one.
    /// </summary>
    public class BattleEloRatingModuleGateway : BattleEloRatingGateway
    {
        private readonly FindPlayerEloRating findPlayerEloRating;
        private readonly EloRatingService eloRatingService;

        public BattleEloRatingModuleGateway(FindPlayerEloRating findPlayerEloRating, EloRatingService eloRatingService)
        {
            this.findPlayerEloRating = findPlayerEloRating;
            this.eloRatingService = eloRatingService;
        }

        public IObservable<Maybe<BattlePlayerEloRating>> FindEloRating()
        {
            // An empty Maybe stays empty. A found rating is wrapped again as a
            // BattlePlayerEloRating with the same value, so battle code never sees the rating
            // module's type.
            return findPlayerEloRating.Execute()
                .Select(rating => rating.Select(found => new BattlePlayerEloRating(found.Value)));
        }

        public void UpdateElo(BattlePlayerEloRating eloRating)
        {
            eloRatingService.UpdateElo(new PlayerEloRating(eloRating.Value));
        }
    }
}
