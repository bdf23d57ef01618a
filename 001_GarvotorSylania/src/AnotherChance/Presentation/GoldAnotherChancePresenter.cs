/*
 * Shows the another-chance modal with a single gold button and turns the player's choice into one
 * Result. Present publishes a tutorial event, reads the price, records a metric and opens the
 * modal. It then listens to modalClick, which the modal's close and gold-accept events feed with
 * false and true. A close passes straight through, but an accept passes only once the caller's
 * purchase callback succeeds. When either passes, the modal is closed, Hide runs, and the
 * observable emits Used or Dismissed and completes.
 */
using System;
using Garvotor.Sylania.AnotherChance.Core.Actions;
using Garvotor.Sylania.AnotherChance.UnityDelivery;
using Garvotor.Sylania.AppSettings.Core.Domain.Services;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.Shared.Presentation;
using Garvotor.Sylania.Tutorial.Presentation.Events;
using UniRx;
using Garvotor.Utilities.Rx;
using Garvotor.Sylania.Inventory.Core.Actions;
using Garvotor.Sylania.AnotherChance.Core.Domain;
using Garvotor.Sylania.Shared.Core;

namespace Garvotor.Sylania.AnotherChance.Presentation
{
    public class GoldAnotherChancePresenter : Hideable
    {
        private readonly LazyInit<AnotherChanceModal> lazyView;
        private readonly GetAnotherChancePrice getAnotherChancePrice;
        private readonly AppSettingsService appSettingsService;
        private readonly AnotherChanceUsesRepository anotherChanceUsesRepository;
        private readonly TutorialEventPublisher tutorialEventPublisher;
        private readonly Metrics metrics;
        private readonly SynchronizeFeatures synchronizeFeatures;

        /// <summary>
        /// Carries modal clicks: true for accept with gold, false for close. As a plain Subject it
        /// only delivers clicks made after Present's chain has subscribed to it, which happens once
        /// the open observable emits.
        /// </summary>
        private readonly ISubject<bool> modalClick = new Subject<bool>();
        /// <summary>
        /// Holds the tutorial event subscription, which Hide disposes.
        /// </summary>
        private readonly Disposer subscriptions = Disposer.Create();

        /// <summary>
        /// Leaves every field null; only derived classes can call it.
        /// </summary>
        protected GoldAnotherChancePresenter()
        {
        }

        public GoldAnotherChancePresenter(
            LazyInit<AnotherChanceModal> lazyView,
            GetAnotherChancePrice getAnotherChancePrice,
            TutorialEventPublisher tutorialEventPublisher,
            Metrics metrics,
            SynchronizeFeatures synchronizeFeatures
        )
        {
            this.lazyView = lazyView;
            this.getAnotherChancePrice = getAnotherChancePrice;
            this.tutorialEventPublisher = tutorialEventPublisher;
            this.metrics = metrics;
            this.synchronizeFeatures = synchronizeFeatures;
        }

        private void OnModalAccept()
        {
            modalClick.OnNext(true);
        }

        private void OnModalClose()
        {
            modalClick.OnNext(false);
        }

        /// <summary>
        /// Emits one Result and completes: Used when a gold purchase succeeds, Dismissed when the
        /// player closes the modal. A failed purchase keeps the modal open and waits for the next
        /// click.
        /// </summary>
        public virtual IObservable<Result> Present(
            Metrics.Placement placement,
            Func<int, bool> tryToUseAnotherChance,
            Action onTryingToBuyWithoutCurrency,
            bool showLife = true
        )
        {
            PublishTutorialEvent();
            var price = getAnotherChancePrice.Execute();
            metrics.ShowAnotherChanceModal(placement, price.Price, price.TimesUsed);
            
            // tryToUseAnotherChance runs inside Where once per accept click, with the price read
            // before opening; with a price of 5 it is called as tryToUseAnotherChance(5). The life
            // is reported as lost only when showLife is true and the player closed instead of
            // paying. First stops listening after the first click that closes the modal.
            return GetModal()
                .OpenWithGoldButton(price.Price, showLife)
                .SelectMany(_ => modalClick)
                .Where(offerAccepted => ShouldCloseModal(offerAccepted, () => tryToUseAnotherChance(price.Price), onTryingToBuyWithoutCurrency))
                .SelectMany(offerAccepted => CloseModal(showLife && !offerAccepted).Select(_ => CreateResult(offerAccepted)))
                .First();
        }
        
        /// <summary>
        /// Returns true for a close or a successful purchase. On a failed purchase it calls
        /// onTryingToBuyWithoutCurrency and returns false, which filters the click out so the modal
        /// stays open.
        /// </summary>
        private bool ShouldCloseModal(bool accepted, Func<bool> tryToUseAnotherChance, Action onTryingToBuyWithoutCurrency)
        {
            if (!accepted)
            {
                return true;
            }

            var result = tryToUseAnotherChance();
            if (result)
            {
                return true;
            }
            
            onTryingToBuyWithoutCurrency();
            return false;
        }

        private void PublishTutorialEvent()
        {
            var tutorialEvent = new ShowAnotherChanceEvent(synchronizeFeatures);
            subscriptions.Add(tutorialEventPublisher.DoPublish(tutorialEvent).Subscribe());
        }

        /// <summary>
        /// Fetches the modal and attaches this presenter's close and gold-accept handlers so that
        /// the modal's events feed modalClick.
        /// </summary>
        private AnotherChanceModal GetModal()
        {
            var modal = lazyView.Get();
            modal.OnClose += OnModalClose;
            modal.OnAcceptWithGold += OnModalAccept;
            return modal;
        }

        /// <summary>
        /// Plays the modal's close, then runs Hide for each emission of the close observable.
        /// </summary>
        private IObservable<Unit> CloseModal(bool lifeLost)
        {
            return GetModal()
                .Close(lifeLost)
                .Do(_ => Hide());
        }

        public virtual bool IsShowing()
        {
            return lazyView.Get().IsShowing();
        }

        /// <summary>
        /// Disposes the tutorial subscription, detaches the click handlers and hides the modal; the
        /// modal's own Hide also resets its events to no-op delegates.
        /// </summary>
        public virtual void Hide()
        {
            subscriptions.Dispose();
            var modal = GetModal();
            modal.OnClose -= OnModalClose;
            modal.OnAcceptWithGold -= OnModalAccept;
            modal.Hide();
        }

        public Type GetViewType()
        {
            return typeof(AnotherChanceModal);
        }

        private static Result CreateResult(bool accepted)
        {
            return accepted ? Result.Used : Result.Dismissed;
        }
    }
}
