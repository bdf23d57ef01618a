/*
 * Looks up and stores the Elo rating under the logged player's id, which PlayerDetails provides as
 * a Maybe. It also passes each updated value on to metrics.
 */
using Garvotor.Sylania.Authentication.Core;
using Garvotor.Sylania.Rating.Core.Domain;
using Garvotor.Sylania.Shared.Infrastructure;
using Functional.Maybe;
using UniRx;

namespace Garvotor.Sylania.Rating.Core.Services
{
    /// <summary>
    /// Keeps the logged player's Elo rating: read from the repository, updated from the server and
    /// reported to metrics as the player's balance.
    /// </summary>
    public class EloRatingService
    {
        private readonly EloRatingRepository eloRatingRepository;
        private readonly PlayerDetails playerDetails;
        private readonly Metrics metrics;

        public EloRatingService(EloRatingRepository eloRatingRepository, PlayerDetails playerDetails, Metrics metrics)
        {
            this.eloRatingRepository = eloRatingRepository;
            this.playerDetails = playerDetails;
            this.metrics = metrics;
        }

        public virtual IObservable<Maybe<PlayerEloRating>> FindElo()
        {
            // With an id, returns the repository's lookup for that id. Without one, OrElse
            // supplies an observable that emits a single Nothing, so callers always get a stream.
            return playerDetails.GetId()
                .Select(eloRatingRepository.Find)
                .OrElse(Observable.Return(Maybe<PlayerEloRating>.Nothing));
        }

        public virtual void UpdateElo(PlayerEloRating eloRating)
        {
            // Do runs Put only when an id exists. The metrics line below runs either way, so an
            // update without a logged player still reaches metrics.
            playerDetails.GetId().Do(id => eloRatingRepository.Put(id, eloRating));
            metrics.SetEloBalance(eloRating.Value);
        }
    }
}
