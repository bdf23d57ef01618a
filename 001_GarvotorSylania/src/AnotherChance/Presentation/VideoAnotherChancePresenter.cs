/*
 * Runs the video-only another-chance offer as a single Rx flow. Present logs the offer metric,
 * opens the modal with a video button, and waits for the modal's accept or close event, which the
 * handlers push into modalClick. Accepting starts a rewarded video whose reward and cancel
 * callbacks feed videoCompletedClick, while closing yields Dismissed at once. The first Result
 * closes the modal, and once that close emits, Hide detaches the handlers.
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
    public class VideoAnotherChancePresenter : Hideable
    {
        private readonly LazyInit<AnotherChanceModal> lazyView;
        private readonly RewardedVideoService rewardedVideoService;
        private readonly ConfirmAnotherChanceByVideoUsed confirmAnotherChanceUsed;
        private readonly CancelAnotherChanceByVideo cancelAnotherChance;
        private readonly Metrics metrics;

        /// <summary>
        /// Bridges the modal's C# events into the Rx chain, with true for accept and false for
        /// close. It is a plain Subject, so events fired before Present subscribes are lost.
        /// </summary>
        private readonly ISubject<bool> modalClick = new Subject<bool>();
        private readonly Disposer subscriptions = Disposer.Create();
        /// <summary>
        /// Carries the rewarded video outcome to the waiting Present chain: Used from the reward
        /// callback or Dismissed from the cancel callback.
        /// </summary>
        private readonly ISubject<Result> videoCompletedClick = new Subject<Result>();

        protected VideoAnotherChancePresenter()
        { }

        public VideoAnotherChancePresenter(LazyInit<AnotherChanceModal> lazyView,
            RewardedVideoService rewardedVideoService,
            ConfirmAnotherChanceByVideoUsed confirmAnotherChanceUsed,
            Metrics metrics,
            CancelAnotherChanceByVideo cancelAnotherChance)
        {
            this.lazyView = lazyView;
            this.rewardedVideoService = rewardedVideoService;
            this.confirmAnotherChanceUsed = confirmAnotherChanceUsed;
            this.metrics = metrics;
            this.cancelAnotherChance = cancelAnotherChance;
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
        /// Subscribing to modalClick only after OpenWithVideoButton emits ties clicks to the opened
        /// modal. Close gets lifeLost true only when showLife is set and the result is Dismissed;
        /// for example, showLife true with Used closes with false. First ends the stream after one
        /// result.
        /// </summary>
        public virtual IObservable<Result> Present(Metrics.Placement placement, bool showLife = true)
        {
            metrics.ShowAnotherChanceModalByVideo(placement);
            // Each GetModal call keeps a single set of handlers attached, and Hide removes that
            // set.
            return GetModal().OpenWithVideoButton(showLife)
                .SelectMany(_ => modalClick)
                .SelectMany(offerAccepted => ShowRewardedVideo(offerAccepted, placement))
                .SelectMany(accepted => OnRewardedVideoAccepted(accepted))
                .Do(result => CloseModal(showLife && result == Result.Dismissed).Subscribe())
                .First();
        }

        private IObservable<Result> OnRewardedVideoAccepted(bool accepted)
        {
            // An accepted offer waits on videoCompletedClick, which the video callbacks feed; a
            // declined offer ends with Dismissed without any video.
            return accepted
                ? (IObservable<Result>)videoCompletedClick
                : Observable.Return(Result.Dismissed);
        }

        private IObservable<bool> ShowRewardedVideo(bool accepted, Metrics.Placement placement)
        {
            // Declining skips the video. Otherwise Show receives the callbacks and this method
            // returns at once, so the real outcome arrives later through videoCompletedClick.
            if (!accepted)
            {
                return Observable.Return(accepted);
            }
            var onRewardedAction = OnRewardedVideo(placement);
            var onCancelVideo = OnCancelVideo();
            rewardedVideoService.Show("another-chance-reward", onRewardedAction, onCancelVideo);
            return Observable.Return(accepted);
        }

        private Action OnCancelVideo()
        {
            // On cancel the modal closes with a life lost, the cancel action runs, and Dismissed
            // is pushed so Present's chain can finish.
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
                confirmAnotherChanceUsed.Execute(placement);
                videoCompletedClick.OnNext(Result.Used);
            };
            return onRewardedAction;
        }

        private AnotherChanceModal GetModal()
        {
            var modal = lazyView.Get();
            // Removing a handler that is not attached does nothing, so this removal step is
            // harmless on the first call.
            modal.OnClose -= OnModalClose;
            modal.OnAcceptWithVideo -= OnModalAccept;
            modal.OnClose += OnModalClose;
            modal.OnAcceptWithVideo += OnModalAccept;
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
            modal.OnAcceptWithVideo -= OnModalAccept;
        }

        public Type GetViewType()
        {
            return typeof(AnotherChanceModal);
        }
    }
}
