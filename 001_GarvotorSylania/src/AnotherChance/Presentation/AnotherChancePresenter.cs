/*
 * Picks between two presenters on each call to Present and returns the chosen presenter's
 * observable as it is. Both get the same placement, callbacks and life flag, so the modal shown is
 * the only difference.
 */
using System;
using Garvotor.Sylania.AnotherChance.Core.Domain;
using Garvotor.Sylania.AnotherChance.Presentation.Service;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.Shared.Presentation;
using UniRx;

namespace Garvotor.Sylania.AnotherChance.Presentation
{
    /// <summary>
    /// Offers the another chance the way RetrieveAnotherChanceType picks: with the video-or-gold
    /// modal, or with the gold-only one.
    /// </summary>
    public class AnotherChancePresenter
    {
        private readonly GoldAnotherChancePresenter goldAnotherChancePresenter;
        private readonly VideoOrGoldAnotherChancePresenter videoOrGoldAnotherChancePresenter;
        private readonly RetrieveAnotherChanceType retrieveAnotherChanceType;

        /// <summary>
        /// Leaves all fields null, so Present throws unless a subclass overrides it.
        /// </summary>
        protected AnotherChancePresenter()
        {
        }

        public AnotherChancePresenter(GoldAnotherChancePresenter goldAnotherChancePresenter,
            VideoOrGoldAnotherChancePresenter videoOrGoldAnotherChancePresenter,
            RetrieveAnotherChanceType retrieveAnotherChanceType)
        {
            this.goldAnotherChancePresenter = goldAnotherChancePresenter;
            this.videoOrGoldAnotherChancePresenter = videoOrGoldAnotherChancePresenter;
            this.retrieveAnotherChanceType = retrieveAnotherChanceType;
        }

        /// <summary>
        /// The type is read when Present runs, not when the result is subscribed, so an observable
        /// already returned keeps the choice made then. Only Video selects the video-or-gold modal;
        /// Cash, and any other value, goes to the gold presenter.
        /// </summary>
        public virtual IObservable<Result> Present(Metrics.Placement placement,
            Func<int, bool> tryToUseAnotherChanceByGold, Action onTryingToBuyWithoutCurrency, bool showLife = true)
        {
            return retrieveAnotherChanceType.Execute() == AnotherChanceType.Video
                ? videoOrGoldAnotherChancePresenter.Present(placement, tryToUseAnotherChanceByGold,
                    onTryingToBuyWithoutCurrency, showLife)
                : goldAnotherChancePresenter.Present(placement, tryToUseAnotherChanceByGold,
                    onTryingToBuyWithoutCurrency, showLife);
        }
    }
}
