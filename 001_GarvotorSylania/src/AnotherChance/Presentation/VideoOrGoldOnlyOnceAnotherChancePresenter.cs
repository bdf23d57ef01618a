/*
 * Runs the another-chance offer that can be paid with gold or with a rewarded video. Present reads
 * the current price, logs it with the times used, opens the modal with both buttons and marks the
 * offer as viewed. Modal events become UserAction values in modalClick, and each one passes
 * through CanHandleUserAction, which shows the video or attempts the gold purchase. Only handled
 * actions reach OnConcretedUserAction, where they become a Result, and each Result closes the
 * modal, after which Hide detaches the handlers. The hasEnoughGold field carries the purchase
 * outcome from the filter to the mapping step.
 */
using System;
using Garvotor.Sylania.AnotherChance.Core.Actions;
using Garvotor.Sylania.AnotherChance.UnityDelivery;
using Garvotor.Sylania.Ads.Core.Services;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.Shared.Presentation;
using Garvotor.Utilities.Rx;
using UniRx;

namespace Garvotor.Sylania.AnotherChance.Presentation
{
    public class VideoOrGoldOnlyOnceAnotherChancePresenter : Hideable
    {
        private readonly LazyInit<AnotherChanceModal> lazyView;
        private readonly GetAnotherChancePrice getAnotherChancePrice;
        private readonly RewardedVideoService rewardedVideoService;
        private readonly ConfirmAnotherChanceByVideoUsed confirmAnotherChanceUsed;
        private readonly CancelAnotherChanceByVideo cancelAnotherChance;
        private readonly AnotherChanceViewed anotherChanceViewed;
        private readonly Metrics metrics;
        
        /// <summary>
        /// Set by CanHandleUserAction before each gold attempt and read when OnConcretedUserAction
        /// maps a gold click; it starts true.
        /// </summary>
        private bool hasEnoughGold = true;

        /// <summary>
        /// Plain Subject: clicks emitted before Present subscribes, after the modal opens, are not
        /// seen.
        /// </summary>
        private readonly ISubject<UserAction> modalClick = new Subject<UserAction>();
        private readonly Disposer subscriptions = Disposer.Create();
        private readonly ISubject<Result> videoCompletedClick = new Subject<Result>();

        protected VideoOrGoldOnlyOnceAnotherChancePresenter()
        { }

        public VideoOrGoldOnlyOnceAnotherChancePresenter(LazyInit<AnotherChanceModal> lazyView,
            GetAnotherChancePrice getAnotherChancePrice,
            RewardedVideoService rewardedVideoService,
            ConfirmAnotherChanceByVideoUsed confirmAnotherChanceUsed,
            Metrics metrics,
            CancelAnotherChanceByVideo cancelAnotherChance,
            AnotherChanceViewed anotherChanceViewed)
        {
            this.lazyView = lazyView;
            this.getAnotherChancePrice = getAnotherChancePrice;
            this.rewardedVideoService = rewardedVideoService;
            this.confirmAnotherChanceUsed = confirmAnotherChanceUsed;
            this.metrics = metrics;
            this.cancelAnotherChance = cancelAnotherChance;
            this.anotherChanceViewed = anotherChanceViewed;
        }

        /// <summary>
        /// tryToUseAnotherChanceByGold receives the price and returns whether the purchase went
        /// through; onTryingToBuyWithoutCurrency runs when it did not.
        /// </summary>
        public virtual IObservable<Result> Present(Metrics.Placement placement,
                                                    Func<int, bool> tryToUseAnotherChanceByGold,
                                                    Action onTryingToBuyWithoutCurrency,
                                                    bool showLife = true)
        {
            // The price is read once per Present, and every gold click in this presentation passes
            // that same value; for example, a price of 50 is passed as 50 again on a retry after a
            // failed attempt.
            var price = getAnotherChancePrice.Execute();
            metrics.ShowAnotherChanceModalByVideoOrGold(placement, price.Price, price.TimesUsed);
            // Close gets lifeLost true only for a Dismissed result when showLife is set. No First
            // is applied, so the stream can emit more than once if handled clicks keep arriving.
            return GetModal()
                .OpenWithGoldAndVideoButtons(price.Price, showLife)
                .Do(_ => anotherChanceViewed.Execute())
                .SelectMany(_ => modalClick)
                .Where(userAction => CanHandleUserAction(userAction, 
                                                            placement, 
                                                            () => tryToUseAnotherChanceByGold(price.Price), 
                                                            onTryingToBuyWithoutCurrency))
                .SelectMany(accepted => OnConcretedUserAction(accepted))
                .Do(result => CloseModal(showLife && result == Result.Dismissed).Subscribe());
        }

        private IObservable<Result> OnConcretedUserAction(UserAction accepted)
        {
            // Video waits for the rewarded video callbacks, Close ends as Dismissed, and anything
            // else is a gold purchase mapped through hasEnoughGold; failed purchases are filtered
            // out before this point, so a gold click that reaches here becomes Used.
            if (HasSelectedByVideo(accepted))
                return WaitForRewardedVideoCompleted();
            if (ItWasClosed(accepted))
                return CancelAnotherChance();
            return UseAnotherChanceByGold(hasEnoughGold);
        }

        private bool CanHandleUserAction(UserAction action, Metrics.Placement placement, Func<bool> tryToUseAnotherChance, Action onTryingToBuyWithoutCurrency)
        {
            // Close always passes. Video starts the video and passes. Gold resets hasEnoughGold,
            // tries the purchase and passes only on success; on failure the click is dropped, so
            // the modal stays open for another choice.
            if (ItWasClosed(action))
                return true;
            if (HasSelectedByVideo(action))
                return ShowRewardedVideo(placement);

            hasEnoughGold = true;
            var result = tryToUseAnotherChance();
            if (result)
                return true;

            return CannotBuyWithGold(onTryingToBuyWithoutCurrency);
        }

        private bool CannotBuyWithGold(Action onTryingToBuyWithoutCurrency)
        {
            // Marks the shortfall and notifies the caller; returning false filters the click out
            // of Present's chain.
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
            var onRewardedAction = OnRewardedVideo(placement);
            var onCancelVideo = OnCancelVideo();
            rewardedVideoService.Show("another-chance-reward", onRewardedAction, onCancelVideo);
            // Always true, so the click goes on to wait on videoCompletedClick, which the reward
            // or cancel callback fills later.
            return true;
        }

        private Action OnCancelVideo()
        {
            // Cancelling closes the modal with a life lost, runs the cancel action and emits
            // Dismissed for the waiting chain.
            Action onCancelVide = () =>
            {
                CloseModal(true).Subscribe();
                cancelAnotherChance.Execute();
                videoCompletedClick.OnNext(Result.Dismissed);
            };
            return onCancelVide;
        }

        private Action OnRewardedVideo(Metrics.Placement placement)
        {
            Action onRewardedAction = () =>
            {
                // Confirms the use for the placement before Used is emitted.
                confirmAnotherChanceUsed.Execute(placement);
                videoCompletedClick.OnNext(Result.Used);
            };
            return onRewardedAction;
        }

        /// <summary>
        /// Gets the modal from lazyView and subscribes its close, video and gold events to the
        /// handlers that feed modalClick.
        /// </summary>
        private AnotherChanceModal GetModal()
        {
            var modal = lazyView.Get();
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
