/*
 * Wraps the Google Mobile Ads rewarded-video object as an IRewardedVideo whose click, reward and
 * close are exposed as observables. ShowHandler attaches three event handlers to the wrapped ad
 * and then calls Show. The close handler removes all three, so the handlers from one show stay
 * attached only until the ad closes. Each subject completes after its first value, so every
 * observable of an instance reports at most one event.
 */
using Garvotor.Ads.Framework;
using System;
using UniRx;
using Functional.Maybe;
using Garvotor.Ads.Formats;
using GoogleMobileAds.Api;

namespace Garvotor.Ads.GoogleMobileAds
{
    public class GoogleMobileAdsAdsRewardedVideo : GoogleMobileAdsAd, IRewardedVideo
    {
        /// <summary>
        /// In this program this is the SDK's shared RewardBasedVideoAd.Instance, handed over by
        /// GoogleMobileAdsWrapper.LoadRewardedVideo, so any handler added to it stays there until
        /// it is removed.
        /// </summary>
        private readonly RewardBasedVideoAd rewardBasedVideoAd;
        public GoogleMobileAdsAdsRewardedVideo(RewardBasedVideoAd rewardBasedVideoAd)
        {
            this.rewardBasedVideoAd = rewardBasedVideoAd;
        }

        ISubject<Unit> close = new Subject<Unit>();
        public override IObservable<Unit> OnClose { get { return close; } }

        ISubject<Unit> click = new Subject<Unit>();
        public override IObservable<Unit> OnClick { get { return click; } }

        ISubject<string> onFailToShow = new Subject<string>();
        public override IObservable<string> OnFailToShow { get { return onFailToShow; } }

        ISubject<RewardedVideoReward> reward = new Subject<RewardedVideoReward>();
        public IObservable<RewardedVideoReward> OnReward { get { return reward; } }

        public Maybe<RewardedVideoReward> Reward { get; private set; }

        protected override void ShowHandler()
        {
            EventHandler<EventArgs> OnAdLeavingApplicationHandler = delegate (object sender, EventArgs args)
            {
                click.OnNext(Unit.Default);
                click.OnCompleted();
            };
            EventHandler<Reward> OnAdRewardedHandler = delegate (object _, Reward videoReward)
            {
                // Reward is stored before it is pushed, so a subscriber that reads the Reward
                // property inside its OnReward callback already sees the value.
                Reward = new RewardedVideoReward(videoReward.Type, videoReward.Amount).ToMaybe();
                reward.OnNext(Reward.Value);
                reward.OnCompleted();
            };
            // Declared as null first so the delegate assigned below can refer to itself when it
            // unsubscribes.
            EventHandler<EventArgs> OnAdClosedHandler = null;
            OnAdClosedHandler = delegate (object _, EventArgs __)
            {
                // Removing the handlers before signalling close keeps this instance from reacting
                // to a later show of the same shared ad object.
                rewardBasedVideoAd.OnAdLeavingApplication -= OnAdLeavingApplicationHandler;
                rewardBasedVideoAd.OnAdRewarded -= OnAdRewardedHandler;
                rewardBasedVideoAd.OnAdClosed -= OnAdClosedHandler;

                close.OnNext(Unit.Default);
                close.OnCompleted();
            };
            rewardBasedVideoAd.OnAdLeavingApplication += OnAdLeavingApplicationHandler;
            rewardBasedVideoAd.OnAdClosed += OnAdClosedHandler;
            rewardBasedVideoAd.OnAdRewarded += OnAdRewardedHandler;
            rewardBasedVideoAd.Show();
            // Sets the inherited expired flag as soon as Show is requested, not when the ad
            // closes.
            expired = true;
        }
    }
}
