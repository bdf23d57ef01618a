/*
 * Rewarded video variant of AdHandler. It requests rewarded videos and, in addition to close and
 * leave events, forwards rewards and remembers the latest one.
 */
using System;
using System.Collections.Generic;
using Functional.Maybe;
using UniRx;
using Garvotor.Ads.Formats;
using Garvotor.Ads.Providers;

namespace Garvotor.Ads.Framework
{
    public class RewardedVideoHandler : AdHandler<IRewardedVideoProvider, IRewardedVideo>
    {
        /// <summary>
        /// Nothing until the first reward arrives; each later reward replaces it.
        /// </summary>
        private Maybe<RewardedVideoReward> lastReward = Maybe<RewardedVideoReward>.Nothing;

        public RewardedVideoHandler(IEnumerable<IRewardedVideoProvider> providers, IObserver<Exception> errorEmmiter)
            : base(providers, errorEmmiter)
        {
        }

        public Maybe<RewardedVideoReward> LastReward { get { return lastReward; } }

        protected override IObservable<IRewardedVideo> ProviderRequestHandler(IRewardedVideoProvider provider, Placement placement)
        {
            return provider.RequestRewardedVideo(placement);
        }

        protected override void SubscribeEvents(IRewardedVideo ad, AdEvents events)
        {
            base.SubscribeEvents(ad, events);
            ad.OnReward
              .ObserveOnMainThread()
              .Subscribe(reward => {
                  // Stored before the callback runs, so the callback already sees it through
                  // LastReward; both happen on the main thread.
                  lastReward = reward.ToMaybe();
                  events.OnReward(reward);
              });
        }
    }
}
