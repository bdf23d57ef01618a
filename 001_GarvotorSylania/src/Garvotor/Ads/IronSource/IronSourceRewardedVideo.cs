/*
 * Wraps one IronSource rewarded-video placement as an IRewardedVideo with observable click,
 * reward, close and show-failure events. Show asks the wrapper to play the placement and, on
 * success, attaches three handlers to the wrapper's shared events. The close handler emits OnClose
 * and calls Dispose, which detaches them. Each event subject completes after its first value, and
 * Reward holds the granted reward once the rewarded event arrives.
 */
using Garvotor.Ads.Framework;
using Garvotor.Ads.Formats;
using Functional.Maybe;
using UniRx;
using System;

namespace Garvotor.Ads.IronSource
{
    public class IronSourceRewardedVideo : IRewardedVideo
    {
        private string adunitid;
        private IIronSourceWrapper ironSourceWrapper;
        private bool expired;

        public IronSourceRewardedVideo(string adunitid, IIronSourceWrapper ironSourceWrapper)
        {
            this.adunitid = adunitid;
            this.ironSourceWrapper = ironSourceWrapper;
        }

        ISubject<Unit> close = new Subject<Unit>();
        public IObservable<Unit> OnClose { get { return close; } }

        ISubject<Unit> click = new Subject<Unit>();
        public IObservable<Unit> OnLeavingApplication { get { return click; } }

        ISubject<Unit> demandOnlyClick = new Subject<Unit>();
        public IObservable<Unit> OnDemandOnlyClick { get { return demandOnlyClick; } }

        ISubject<RewardedVideoReward> reward = new Subject<RewardedVideoReward>();
        public IObservable<RewardedVideoReward> OnReward { get { return reward; } }

        ISubject<string> failToShow = new Subject<string>();
        public IObservable<string> OnFailToShow { get { return failToShow; } }

        public Maybe<RewardedVideoReward> Reward { get; private set; }
        public bool IsExpired()
        {
            return expired;
        }
        public void Show()
        {
            // Handlers are attached only in the success callback, so a failed show leaves nothing
            // subscribed. Failures go to IronSourceAdsUtils.ThrowIronSourceException, not to
            // OnFailToShow.
            ironSourceWrapper.ShowRewardedVideo(adunitid, () =>
           {
               ironSourceWrapper.OnRewardedVideoAdClickedEvent += OnRewardedVideoAdClickedHandler;
               ironSourceWrapper.OnRewardedVideoAdClosedEvent += OnRewardedVideoAdClosedHandler;
               ironSourceWrapper.OnRewardedVideoAdRewardedEvent += OnRewardedVideoAdRewardedHandler;
               // Expired marks the video spent once it plays; Dispose still removes these handlers.
               expired = true;
           },
                 IronSourceAdsUtils.ThrowIronSourceException);
        }
        void OnRewardedVideoAdClickedHandler(IronSourcePlacement placement)
        {
            click.OnNext(Unit.Default);
            click.OnCompleted();
        }

        void OnRewardedVideoAdRewardedHandler(IronSourcePlacement placement)
        {
            // The reward name and amount are read from the IronSourcePlacement passed to the
            // handler. Reward is set before OnNext so subscribers reading the property see it.
            Reward = new RewardedVideoReward(placement.getRewardName(), placement.getRewardAmount()).ToMaybe();
            reward.OnNext(Reward.Value);
            reward.OnCompleted();
        }

        void OnRewardedVideoAdClosedHandler()
        {
            close.OnNext(Unit.Default);
            close.OnCompleted();
            // Dispose removes the handlers, so later videos' events do not reach this one.
            this.Dispose();
        }

        /// <summary>
        /// Unlike the interstitial, Dispose has no expired guard, so calling it after close removes
        /// the handlers again and sets expired again.
        /// </summary>
        public void Dispose()
        {
            ironSourceWrapper.OnRewardedVideoAdClickedEvent -= OnRewardedVideoAdClickedHandler;
            ironSourceWrapper.OnRewardedVideoAdClosedEvent -= OnRewardedVideoAdClosedHandler;
            ironSourceWrapper.OnRewardedVideoAdRewardedEvent -= OnRewardedVideoAdRewardedHandler;
            expired = true;
        }

    }

}
