/*
 * Gives the player's Elo rating when the feature check allows it. It first emits the locally
 * stored value, then the remote one, and stores any remote rating through EloRatingService. With
 * the feature off it emits a single Nothing. Defer makes the feature check happen at each
 * subscription instead of when Execute is called.
 */
using UniRx;
using Garvotor.Sylania.Shared.Core;
using Functional.Maybe;
using Garvotor.Sylania.Shared.Core.Service;
using Garvotor.Sylania.Rating.Core.Services;
using Garvotor.Sylania.Rating.Core.Domain;

namespace Garvotor.Sylania.Rating.Core.Actions
{
    public class FindPlayerEloRating
    {
        private readonly FeatureChecker featureChecker;
        private readonly EloRatingGateway eloRatingGateway;
        private readonly EloRatingService eloRatingService;

        /// <summary>
        /// For subclasses only; it leaves all three dependencies unset.
        /// </summary>
        protected FindPlayerEloRating()
        {
            
        }

        public FindPlayerEloRating(FeatureChecker featureChecker, EloRatingGateway eloRatingGateway, EloRatingService eloRatingService)
        {
            this.featureChecker = featureChecker;
            this.eloRatingGateway = eloRatingGateway;
            this.eloRatingService = eloRatingService;
        }

        public virtual IObservable<Maybe<PlayerEloRating>> Execute()
        {
            return Observable.Defer(() =>
            {
                if (IsEloRatingEnabled())
                {
                    return FindRating();
                }

                return Observable.Return(Maybe<PlayerEloRating>.Nothing);
            });
        }

        private bool IsEloRatingEnabled()
        {
            return featureChecker.IsEloRatingEnabled();
        }

        private IObservable<Maybe<PlayerEloRating>> FindRating()
        {
            // Concat subscribes to the remote source only after the local one completes, so a
            // subscriber sees the local value first and the remote one second.
            return Observable.Concat(FindOnRepository(), UpdateWithRemote());
        }

        private IObservable<Maybe<PlayerEloRating>> UpdateWithRemote()
        {
            return eloRatingGateway.Find()
                .Do((Maybe<PlayerEloRating> maybeElo) =>
                {
                    // A Nothing from the gateway leaves the stored rating unchanged but is still
                    // passed on to the subscriber.
                    maybeElo.Do(eloRatingService.UpdateElo);
                });
        }

        private IObservable<Maybe<PlayerEloRating>> FindOnRepository()
        {
            return eloRatingService.FindElo();
        }
    }
}
