using System;
using System.Collections.Generic;
using Garvotor.Ads.Framework;
using Garvotor.Ads.GoogleMobileAds;
using Garvotor.Ads.IronSource;
using Garvotor.Sylania.AdsConfig.Infrastructure;
using Garvotor.Sylania.AdsConfig.Infrastructure.Repository;
using UniRx;
using UnityEngine;
using Xunit;

namespace Tests.Ads
{
    public class RewardedVideoTests
    {
        public RewardedVideoTests()
        {
            FrameLoop.Reset();
        }

        /// <summary>The game's shipped ads configuration and its two providers, as the ads service is built.</summary>
        private static AdsService GameAds(List<Exception> errors)
        {
            var config = new InMemoryAdConfigurationRepository(new EnvironmentResolverByVersionName(),
                new PlatformResolverByCompilationDirective()).GetConfiguration();
            var ads = new AdsService(config, new IronSourceAdsProvider("IronSource"), new GoogleMobileAdsProvider("GoogleMobileAds"));
            ads.ErrorEmmiter.Subscribe(errors.Add);
            return ads;
        }

        [Fact]
        public void RequestedRewardedVideoLoadsThenRewardsBeforeItCloses()
        {
            var errors = new List<Exception>();
            var ads = GameAds(errors);
            var loaded = false;
            var events = new List<string>();

            ads.RxRequest("another-chance-reward").Subscribe(_ => loaded = true);
            FrameLoop.RunFrames(3);
            var shown = ads.Show("another-chance-reward", new AdEvents
            {
                OnReward = _ => events.Add("reward"),
                OnClose = () => events.Add("close")
            });
            FrameLoop.RunFrames(3);

            Assert.True(loaded);
            Assert.True(shown);
            Assert.Equal(new[] { "reward", "close" }, events);
            Assert.False(ads.Has("another-chance-reward"));
            Assert.Empty(errors);
        }

        [Fact]
        public void RequestOfAPlacementTheConfigLacksFails()
        {
            var errors = new List<Exception>();
            Exception failure = null;

            GameAds(errors).RxRequest("no-such-placement").Subscribe(_ => { }, error => failure = error);

            Assert.IsType<AdsServiceConfigurationException>(failure);
            Assert.Single(errors);
        }
    }
}
