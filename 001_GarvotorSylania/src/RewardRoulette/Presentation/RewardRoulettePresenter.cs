/*
 * Runs the reward roulette flow for one game. It fetches the roulette, decides between a free
 * wheel, a video wheel or closing, and shows the view. It then sends the spin request, waits for
 * the wheel to land and the reward popup to be dismissed, and finally either presents again or
 * closes. gameId, spinNumber and isVideoRoulette carry state between these steps. All asynchronous
 * work goes into one Disposer, which Present and Hide both dispose. Present must run before Spin,
 * because the spin request uses the gameId and the video flag set there.
 */
using Garvotor.Sylania.Loader.Presentation;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.RewardRoulette.Core.Domain;
using Garvotor.Sylania.RewardRoulette.Core.Domain.Actions;
using Garvotor.Sylania.RewardRoulette.UnityDelivery;
using Garvotor.Sylania.Shared.Core.Domain;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.Shared.Presentation;
using Garvotor.Sylania.Shared.UnityDelivery.Ads;
using Garvotor.Utilities.Rx;
using System;
using UniRx;

namespace Garvotor.Sylania.RewardRoulette.Presentation
{
    public class RewardRoulettePresenter : Hideable
    {
        private readonly RewardRouletteView view;
        /// <summary>
        /// Fetching a roulette is wrapped with ShowLoading in the constructor, so the loader
        /// appears only for this request and not for spins.
        /// </summary>
        private readonly Func<long, IObservable<Roulette>> getRoulette;
        private readonly Func<long, int, bool, IObservable<Reward>> spinRoulette;
        private readonly RewardRouletteNavigator navigator;
        private readonly RewardPopupModal rewardPopup;
        private readonly Metrics metrics;
        private readonly RewardedVideoService rewardedVideoService;
        private readonly bool isRouletteRewardVideoTurnedOn;
        /// <summary>
        /// Holds the roulette fetch, the spin request and the landing and popup chain, so one
        /// dispose cancels whatever step is in flight.
        /// </summary>
        private readonly Disposer subscriptions = Disposer.Create();

        private long gameId;
        /// <summary>
        /// Counts consecutive spins, starting at 1. It is sent with each spin request and with the
        /// popup-shown metric, incremented after each collected reward and reset to 1 by Close.
        /// </summary>
        private int spinNumber = 1;
        private bool isVideoRoulette;

        /// <summary>
        /// Leaves every field unset; only derived types can call it.
        /// </summary>
        protected RewardRoulettePresenter() { }

        public RewardRoulettePresenter(
            GetRoulette getRouletteAction,
            SpinRoulette spinRouletteAction,
            RewardRouletteView view,
            RewardRouletteNavigator navigator,
            LoaderView loader,
            RewardPopupModal rewardPopup,
            Metrics metrics,
            RewardedVideoService rewardedVideoService,
            bool isRouletteRewardVideoTurnedOn)
        {
            this.view = view;
            this.navigator = navigator;
            this.rewardPopup = rewardPopup;
            this.isRouletteRewardVideoTurnedOn = isRouletteRewardVideoTurnedOn;
            getRoulette = gameId => getRouletteAction.Execute(gameId).ShowLoading(loader);
            spinRoulette = spinRouletteAction.Execute;
            this.metrics = metrics;
            this.rewardedVideoService = rewardedVideoService;

            // The view events are wired once, here, so Spin and Cancel react to button presses for
            // the presenter's whole lifetime.
            view.OnCancel += Cancel;
            view.OnSpin += Spin;
        }

        public virtual void Present(long gameId)
        {
            // Drops any chain left from an earlier Present, such as the one that re-presents after
            // a reward, before new subscriptions are added.
            subscriptions.Dispose();
            // Cleared before fetching, so a free roulette that follows a video one is not spun
            // through the ad path.
            isVideoRoulette = false;
            this.gameId = gameId;
            // Requests a rewarded video under the same placement key that HandleVideoRoulette
            // checks and Spin shows.
            rewardedVideoService.Request("reward-roulette");

            subscriptions.Add(
                getRoulette(gameId)
                    .Subscribe(roulette =>
                    {
                        // Exactly one branch is expected to match. A no-content roulette goes
                        // through Close, which also resets spinNumber to 1.
                        roulette.IfFree(() => Show(roulette, false))
                            .IfVideo(() => HandleVideoRoulette(roulette))
                            .IfNoContent(Close);
                    })
            );
        }

        private void Show(Roulette roulette, bool isVideo)
        {
            view.Show(roulette.Rewards, isVideo);
            metrics.RoulettePopupShown(roulette.Type, spinNumber);
        }

        public virtual void Hide()
        {
            subscriptions.Dispose();
            view.Hide();
        }

        public Type GetViewType()
        {
            return typeof(RewardRouletteView);
        }

        public void Cancel()
        {
            metrics.RouletteWasCancelled();
            Close();
        }

        private void Close()
        {
            ResetSpinNumber();
            navigator.OnClose();
        }

        private void HandleVideoRoulette(Roulette roulette)
        {
            // If no video is available, the wheel is never shown; the presenter closes and records
            // the missing placement instead.
            if (rewardedVideoService.IsAvailable("reward-roulette"))
            {
                isVideoRoulette = true;
                Show(roulette, isVideo: true);
            }
            else
            {
                Close();
                metrics.VideoRewardNotAvailable(Metrics.Placement.Roulette.GetMetricsName());
            }
        }

        public virtual void Spin()
        {
            // For a video roulette the spin starts only from the ad's first callback, and the
            // other callback closes the screen. A free roulette spins at once.
            if (isVideoRoulette)
                rewardedVideoService.Show(
                    "reward-roulette", 
                    StartSpinning, 
                    Close
                );
            else
                StartSpinning();
        }

        private void StartSpinning()
        {
            view.StartSpinning();

            // The request carries the current spin count and whether it was a video spin. Its
            // reward feeds FinishSpinning.
            subscriptions.Add(
                spinRoulette(gameId, spinNumber, isVideoRoulette)
                    .Subscribe(FinishSpinning));
        }

        private void FinishSpinning(Reward reward)
        {
            // Order matters: the popup opens only after the view reports the landing, and the
            // count advances only after the popup's OK emits. Example: the first spin uses 1, the
            // count becomes 2, Present fetches again and the next spin sends 2; Close sets it back
            // to 1.
            subscriptions.Add(
                view.FinishSpinning(reward.Slot)
                    .SelectMany(_ => rewardPopup.Show(reward))
                    .Subscribe(_ =>
                    {
                        UpdateSpinNumber();
            
                        if (isRouletteRewardVideoTurnedOn)
                            Present(gameId);
                        else
                            Close();
                    }));
        }

        private void UpdateSpinNumber()
        {
            spinNumber++;
        }

        private void ResetSpinNumber()
        {
            spinNumber = 1;
        }
    }
}
