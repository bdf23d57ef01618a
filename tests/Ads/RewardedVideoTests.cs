/*
 * Tests the rewarded video ad flow in-process, without a Player. Each test points PlayerPrefs at a
 * temporary folder of its own and resets the frame loop. Ad work only advances when the test runs
 * frames, so each test requests, runs frames, then reads the result. The tests cover three cases:
 * the full service rewarding and counting one show, one provider showing two videos in turn, and a
 * request for an unknown placement. Dispose clears the folder variable again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Garvotor.Ads.Formats;
using Garvotor.Ads.Framework;
using Garvotor.Ads.GoogleMobileAds;
using Garvotor.Ads.IronSource;
using Garvotor.Sylania.Ads.Core.Services;
using Garvotor.Sylania.Ads.Infrastructure;
using Garvotor.Sylania.Ads.UnityDelivery;
using Garvotor.Sylania.AdsConfig.Infrastructure;
using Garvotor.Sylania.AdsConfig.Infrastructure.Providers;
using Garvotor.Sylania.AdsConfig.Infrastructure.Repository;
using Garvotor.Sylania.Shared.Core.Service;
using Garvotor.Sylania.Shared.Infrastructure;
using Tests.Accounts;
using UniRx;
using UnityEngine;
using Xunit;

namespace Tests.Ads
{
    public class RewardedVideoTests : IDisposable
    {
        /// <summary>
        /// A new folder name per test instance, so stored ad counts from one test never show up in
        /// another.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N"));

        public RewardedVideoTests()
        {
            Environment.SetEnvironmentVariable(PlayerPrefs.FolderVariable, folder);
            // Callbacks posted in an earlier test would otherwise run during this test's RunFrames
            // calls.
            FrameLoop.Reset();
        }

        /// <summary>
        /// The rewarded video service as AdsFactory joins it: the ads service over the configuration the
        /// game reads, its ironSource and Google providers on their stand-in networks, the ad counters.
        /// </summary>
        [Fact]
        public void ShownRewardedVideoRewardsAsTheAdNetworkDecidesAndIsCounted()
        {
            var player = new LoggedPlayer(42, "ana");
            var metrics = new Metrics("key", player);
            var counters = new AdCounterService(new UnityAdCounterRepository(player), metrics);
            var canvas = new GameObject("Canvas");
            canvas.SetActive(false);
            var ads = new PlatformAdService(new NoBanners(), AdsConfigProvider.RetrieveConfigByToggleAndAvailability(),
                metrics, counters, canvas.AddComponent<BannerShowerDetector>(), () => true);
            ads.LoadConfiguration();
            var videos = new PlatformRewardedVideoService(ads, counters, metrics);
            var outcome = "none";

            videos.Request("another-chance-reward");
            // The request completes on later frames, so frames run before Show; the outcome is
            // likewise read only after more frames have run.
            FrameLoop.RunFrames(3);
            videos.Show("another-chance-reward", () => outcome = "rewarded", () => outcome = "cancelled");
            FrameLoop.RunFrames(3);

            Assert.Equal("rewarded", outcome);
            // A second repository for the same player reads back the stored count of shown
            // rewarded videos.
            Assert.Equal(1, new UnityAdCounterRepository(player).VideoRewardTimesShown());
        }

        /// <summary>
        /// Two rewarded videos of the ironSource provider, one after the other: the first, closed, hears nothing of the second.
        /// </summary>
        [Fact]
        public void AClosedRewardedVideoKeepsItsRewardWhenALaterOneIsShown()
        {
            var provider = new IronSourceAdsProvider("IronSource");
            provider.Initialize("app").Subscribe();
            var placement = new Placement("another-chance-reward", Format.RewardedVideo, "another-chance-reward", "iron_source");
            var videos = new List<IRewardedVideo>();
            var rewards = new List<RewardedVideoReward>();

            for (var shown = 0; shown < 2; shown++)
            {
                provider.RequestRewardedVideo(placement).Subscribe(videos.Add);
                // Waits at most 600 frames for this round's video. On round one (shown = 1) the
                // loop stops once videos.Count reaches 2; if no video comes, videos[shown] throws.
                for (var frame = 0; frame < 600 && videos.Count == shown; frame++)
                {
                    FrameLoop.RunFrames(1);
                }
                videos[shown].Show();
                // Same cap for the reward; if none comes, Reward.Value throws and the test fails
                // there.
                for (var frame = 0; frame < 600 && !videos[shown].Reward.HasValue; frame++)
                {
                    FrameLoop.RunFrames(1);
                }
                rewards.Add(videos[shown].Reward.Value);
            }

            // The first video must still hold the very reward object it got before the second
            // video was shown.
            Assert.Same(rewards[0], videos[0].Reward.Value);
        }

        [Fact]
        public void RequestOfAPlacementTheConfigLacksFails()
        {
            var config = new InMemoryAdConfigurationRepository(new EnvironmentResolverByVersionName(),
                new PlatformResolverByCompilationDirective()).GetConfiguration();
            var ads = new AdsService(config, new IronSourceAdsProvider("IronSource"), new GoogleMobileAdsProvider("GoogleMobileAds"));
            var errors = new List<Exception>();
            ads.ErrorEmmiter.Subscribe(errors.Add);
            Exception failure = null;

            // No frames are run here, so the test needs the failure to arrive during Subscribe
            // itself.
            ads.RxRequest("no-such-placement").Subscribe(_ => { }, error => failure = error);

            Assert.IsType<AdsServiceConfigurationException>(failure);
            Assert.Single(errors);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable(PlayerPrefs.FolderVariable, null);
        }

        /// <summary>
        /// All three banner checks are off, so the ads service runs without showing any banner.
        /// </summary>
        private class NoBanners : FeatureChecker
        {
            public override bool IsGamesBannerEnabled() => false;
            public override bool IsRateBannerEnabled() => false;
            public override bool IsHomeBannerEnabled() => false;
        }
    }
}
