/*
 * Shows the another-chance modal with both a gold and a rewarded-video button and turns the
 * player's choice into one Result. Present opens the modal, then consumes modalClick, which the
 * modal's close, video and gold events feed. CanHandleUserAction filters each click and starts its
 * side effect: it charges gold or launches the rewarded video. OnConcretedUserAction maps the
 * click that passes to a Result; video outcomes arrive through videoCompletedClick when the video
 * service invokes its callbacks. hasEnoughGold carries the purchase outcome from the filter to the
 * mapping step, and the modal is closed as the Result passes.
 */
using System;
using Garvotor.Sylania.Ads.Core.Services;
using Garvotor.Sylania.AnotherChance.Core.Actions;
using Garvotor.Sylania.AnotherChance.UnityDelivery;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.Shared.Presentation;
using Garvotor.Sylania.Tutorial.Presentation.Events;
using UniRx;
using Garvotor.Utilities.Rx;
using Garvotor.Sylania.Inventory.Core.Actions;

namespace Garvotor.Sylania.AnotherChance.Presentation
{
    public class VideoOrGoldAnotherChancePresenter : Hideable
    {
        private readonly LazyInit<AnotherChanceModal> lazyView;
        private readonly GetAnotherChancePrice getAnotherChancePrice;
        private readonly RewardedVideoService rewardedVideoService;
        private readonly ConfirmAnotherChanceByVideoUsed confirmAnotherChanceUsed;
        private readonly CancelAnotherChanceByVideo cancelAnotherChance;
        private readonly Metrics metrics;
        private readonly TutorialEventPublisher tutorialEventPublisher;
        private readonly SynchronizeFeatures synchronizeFeatures;

        /// <summary>
        /// Set by CanHandleUserAction on each gold click and read by OnConcretedUserAction for the
        /// same click. A gold click only reaches that step after a successful purchase, when this
        /// holds true.
        /// </summary>
        private bool hasEnoughGold = true;

        /// <summary>
        /// Clicks from the modal, as Gold, Video or Close.
        /// </summary>
        private readonly ISubject<UserAction> modalClick = new Subject<UserAction>();
        private readonly Disposer subscriptions = Disposer.Create();
        /// <summary>
        /// Receives the rewarded video outcome: Used from the success callback, Dismissed from the
        /// cancel callback.
        /// </summary>
        private readonly ISubject<Result> videoCompletedClick = new Subject<Result>();

        protected VideoOrGoldAnotherChancePresenter()
        {
        }

        public VideoOrGoldAnotherChancePresenter(
            LazyInit<AnotherChanceModal> lazyView,
            GetAnotherChancePrice getAnotherChancePrice,
            RewardedVideoService rewardedVideoService,
            ConfirmAnotherChanceByVideoUsed confirmAnotherChanceUsed,
            Metrics metrics,
            CancelAnotherChanceByVideo cancelAnotherChance,
            TutorialEventPublisher tutorialEventPublisher,
            SynchronizeFeatures synchronizeFeatures
        )
        {
            this.lazyView = lazyView;
            this.getAnotherChancePrice = getAnotherChancePrice;
            this.rewardedVideoService = rewardedVideoService;
            this.confirmAnotherChanceUsed = confirmAnotherChanceUsed;
            this.metrics = metrics;
            this.cancelAnotherChance = cancelAnotherChance;
            this.tutorialEventPublisher = tutorialEventPublisher;
            this.synchronizeFeatures = synchronizeFeatures;
        }

        /// <summary>
        /// Emits one Result and completes. Close gives Dismissed, a successful gold purchase gives
        /// Used, and a video click gives whatever the video callbacks send. A failed gold purchase
        /// leaves the modal open for another click.
        /// </summary>
        public virtual IObservable<Result> Present(
            Metrics.Placement placement,
            Func<int, bool> tryToUseAnotherChanceByGold,
            Action onTryingToBuyWithoutCurrency,
            bool showLife = true
        )
        {
            PublishTutorialEvent();
            var price = getAnotherChancePrice.Execute();

            metrics.ShowAnotherChanceModalByVideoOrGold(placement, price.Price, price.TimesUsed);

            // The close runs as a side effect of each Result before First. lifeLost is true only
            // when showLife is true and the result is Dismissed. Example: with showLife true, a
            // video watched to the end gives Used and closes with lifeLost false.
            return GetModal()
                .OpenWithGoldAndVideoButtons(price.Price, showLife)
                .SelectMany(_ => modalClick)
                .Where(userAction =>
                    CanHandleUserAction(userAction, placement, () => tryToUseAnotherChanceByGold(price.Price),
                        onTryingToBuyWithoutCurrency))
                .SelectMany(accepted => OnConcretedUserAction(accepted))
                .Do(result => CloseModal(showLife && result == Result.Dismissed).Subscribe())
                .First();
        }

        private void PublishTutorialEvent()
        {
            var tutorialEvent = new ShowAnotherChanceEvent(synchronizeFeatures);
            subscriptions.Add(tutorialEventPublisher.DoPublish(tutorialEvent).Subscribe());
        }

        /// <summary>
        /// Video waits on videoCompletedClick, Close gives Dismissed at once, and anything else is
        /// a gold click that already passed the filter.
        /// </summary>
        private IObservable<Result> OnConcretedUserAction(UserAction accepted)
        {
            if (HasSelectedByVideo(accepted))
            {
                return WaitForRewardedVideoCompleted();
            }

            if (ItWasClosed(accepted))
            {
                return CancelAnotherChance();
            }

            return UseAnotherChanceByGold(hasEnoughGold);
        }

        /// <summary>
        /// Close and Video always pass, and Video also starts the rewarded video here. Gold first
        /// resets hasEnoughGold, then tries the purchase with the price read in Present.
        /// </summary>
        private bool CanHandleUserAction(UserAction action, Metrics.Placement placement, Func<bool> tryToUseAnotherChance, Action onTryingToBuyWithoutCurrency)
        {
            if (ItWasClosed(action))
            {
                return true;
            }

            if (HasSelectedByVideo(action))
            {
                return ShowRewardedVideo(placement);
            }
            
            // Reset first so that a failure from an earlier gold click does not carry over into
            // this one.
            hasEnoughGold = true;
            
            var result = tryToUseAnotherChance();
            if (result)
            {
                return true;
            }

            return CannotBuyWithGold(onTryingToBuyWithoutCurrency);
        }

        /// <summary>
        /// Records the failure, tells the caller the player lacks currency, and returns false so
        /// the click is filtered out.
        /// </summary>
        private bool CannotBuyWithGold(Action onTryingToBuyWithoutCurrency)
        {
            hasEnoughGold = false;
            onTryingToBuyWithoutCurrency();
            return false;
        }

        private IObservable<Result> UseAnotherChanceByGold(bool enoughGold)
        {
            return Observable.Return(enoughGold ? Result.Used : Result.Dismissed);
        }

        private static IObservable<Result> CancelAnotherChance()
        {
            return Observable.Return(Result.Dismissed);
        }

        /// <summary>
        /// Returns the shared subject itself, so SelectMany emits whatever a video callback pushes
        /// next.
        /// </summary>
        private ISubject<Result> WaitForRewardedVideoCompleted()
        {
            return videoCompletedClick;
        }

        private static bool HasSelectedByVideo(UserAction accepted)
        {
            return accepted == UserAction.Video;
        }

        private static bool ItWasClosed(UserAction action)
        {
            return action == UserAction.Close;
        }

        private bool ShowRewardedVideo(Metrics.Placement placement)
        {
            Action onSuccess = OnRewardedVideo(placement);
            Action onCancel = OnCancelVideo();
            // Success and cancel callbacks are built on each call, and the success one captures
            // the placement. Returning true lets the video click pass the filter.
            rewardedVideoService.Show("another-chance-reward", onSuccess, onCancel);
            return true;
        }

        private Action OnCancelVideo()
        {
            // Closes the modal as a lost life, runs the cancel action, then emits Dismissed so
            // that Present completes.
            Action onCancel = () =>
            {
                CloseModal(true).Subscribe();
                cancelAnotherChance.Execute();
                videoCompletedClick.OnNext(Result.Dismissed);
            };
            return onCancel;
        }

        private Action OnRewardedVideo(Metrics.Placement placement)
        {
            // Confirms the use for this placement before emitting Used, so the use is recorded
            // before Present's subscriber sees the result.
            Action onSuccess = () =>
            {
                confirmAnotherChanceUsed.Execute(placement);
                videoCompletedClick.OnNext(Result.Used);
            };
            return onSuccess;
        }

        /// <summary>
        /// Removing each handler before adding it keeps at most one copy of each attached, however
        /// often GetModal runs; Present, CloseModal and Hide all call it.
        /// </summary>
        private AnotherChanceModal GetModal()
        {
            var modal = lazyView.Get();
            modal.OnClose -= OnModalClose;
            modal.OnAcceptWithVideo -= OnModalVideoSelected;
            modal.OnAcceptWithGold -= OnModalGoldSelected;
            modal.OnClose += OnModalClose;
            modal.OnAcceptWithVideo += OnModalVideoSelected;
            modal.OnAcceptWithGold += OnModalGoldSelected;
            return modal;
        }

        private IObservable<Unit> CloseModal(bool lifeLost)
        {
            return GetModal()
                .Close(lifeLost)
                .Do(_ => Hide());
        }

        /// <summary>
        /// Disposes the tutorial subscription, hides the modal and detaches the handlers;
        /// modal.Hide also resets the modal's events to no-op delegates.
        /// </summary>
        public virtual void Hide()
        {
            subscriptions.Dispose();
            var modal = GetModal();
            modal.Hide();
            modal.OnClose -= OnModalClose;
            modal.OnAcceptWithVideo -= OnModalVideoSelected;
            modal.OnAcceptWithGold -= OnModalGoldSelected;
        }

        public Type GetViewType()
        {
            return typeof(AnotherChanceModal);
        }

        private void OnModalGoldSelected()
        {
            modalClick.OnNext(UserAction.Gold);
        }

        private void OnModalVideoSelected()
        {
            modalClick.OnNext(UserAction.Video);
        }

        private void OnModalClose()
        {
            modalClick.OnNext(UserAction.Close);
        }
    }
}
