/*
 * Drives the banner through a scene built in code. A Canvas carries a BannerShowerDetector, and a
 * BannerProvider is built from the in-memory ad configuration with every banner feature on. A
 * BannerService joins the two, and screens implementing BannerShower are parented under the
 * canvas. Frames are advanced with FrameLoop.RunFrames before each check. Visibility is read from
 * the private view of the placement's banner. Each test points PlayerPrefs at its own temporary
 * folder and resets FrameLoop, and Dispose undoes both.
 */
using System;
using System.IO;
using System.Reflection;
using Garvotor.Sylania.Ads.Core.Domain;
using Garvotor.Sylania.Ads.Core.Services;
using Garvotor.Sylania.Ads.Infrastructure.Banners;
using Garvotor.Sylania.Ads.Infrastructure;
using Garvotor.Sylania.Ads.UnityDelivery;
using Garvotor.Sylania.AdsConfig.Infrastructure;
using Garvotor.Sylania.AdsConfig.Infrastructure.Repository;
using Garvotor.Sylania.Shared.Core.Service;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.Shop.Infrastructure;
using Garvotor.Sylania.Shop.Services;
using GoogleMobileAds.Api;
using Tests.Accounts;
using UniRx;
using UnityEngine;
using Xunit;

namespace Tests.Ads
{
    /// <summary>
    /// The banner as AdsFactory.CreateBannerAdsEntryPoint joins it to the scene's BannerShowerDetector: once loading
    /// has finished, the screen in front that asks for a banner gets its placement's banner, and a screen in front
    /// that asks for none hides it.
    /// </summary>
    public class BannerTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so each test gets its own folder name.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N"));

        public BannerTests()
        {
            // The environment variable is process-wide, which is why Dispose sets it back to null.
            Environment.SetEnvironmentVariable(PlayerPrefs.FolderVariable, folder);
            FrameLoop.Reset();
        }

        [Fact]
        public void TheScreenInFrontShowsItsBannerUntilAScreenWithoutOneComesOverIt()
        {
            var canvas = new GameObject("Canvas", typeof(Canvas));
            var detector = canvas.AddComponent<BannerShowerDetector>();
            var player = new LoggedPlayer(7, "ana");
            var metrics = new Metrics("key", player);
            var config = new InMemoryAdConfigurationRepository(new EnvironmentResolverByVersionName(),
                new PlatformResolverByCompilationDirective()).GetConfiguration();
            // BannersOn enables all three banner kinds, so only the screens decide what shows.
            var banners = new BannerProvider(new BannersOn(), config, metrics, new AdCounterService(new UnityAdCounterRepository(player), metrics));
            var vip = new VipMembershipSubscriptionChecker(new StubbedSubscriptionsService(null));
            // The last argument is the condition the service is given, here the negated VIP check.
            // The second test passes a constant true instead.
            new BannerService(detector, banners, () => !vip.Check());
            // The games screen is under the canvas before StartShowing, so it is the screen in
            // front when detection starts.
            var games = new GameObject("GamesScreen", typeof(GamesScreen));
            games.transform.SetParent(canvas.transform);
            detector.StartShowing();

            // Three frames run before the first assertion, and two more run before the second.
            FrameLoop.RunFrames(3);
            var gamesBanner = View(banners, BannerPlacementId.GamesScreen);
            Assert.True(gamesBanner.Visible);

            // The popup implements no BannerShower, and SetParent places it as the canvas's last
            // child, drawn in front of the games screen.
            var popup = new GameObject("Popup");
            popup.transform.SetParent(canvas.transform);
            FrameLoop.RunFrames(2);

            Assert.False(gamesBanner.Visible);
        }

        /// <summary>
        /// The question screen asks for the rate banner while the rating shows, and for none once its next question
        /// starts (ToggleBanner): the banner goes with that answer, the screen staying in front.
        /// </summary>
        [Fact]
        public void TheBannerGoesWhenTheScreenInFrontNoLongerAsksForIt()
        {
            var canvas = new GameObject("Canvas", typeof(Canvas));
            var detector = canvas.AddComponent<BannerShowerDetector>();
            var player = new LoggedPlayer(7, "ana");
            var metrics = new Metrics("key", player);
            var config = new InMemoryAdConfigurationRepository(new EnvironmentResolverByVersionName(),
                new PlatformResolverByCompilationDirective()).GetConfiguration();
            var banners = new BannerProvider(new BannersOn(), config, metrics, new AdCounterService(new UnityAdCounterRepository(player), metrics));
            // With the condition fixed at true, only the question screen's ShowBanner value
            // decides the banner.
            new BannerService(detector, banners, () => true);
            var question = new GameObject("QuestionScreen", typeof(QuestionScreen));
            question.transform.SetParent(canvas.transform);
            detector.StartShowing();

            // Set before any frame runs, so the rate banner is asked for from the start.
            question.GetComponent<QuestionScreen>().ShowBanner.Value = true;
            FrameLoop.RunFrames(3);
            var rateBanner = View(banners, BannerPlacementId.RateScreen);
            Assert.True(rateBanner.Visible);

            // The question screen stays the only child and in front; only the value of its
            // observable changes.
            question.GetComponent<QuestionScreen>().ShowBanner.Value = false;
            FrameLoop.RunFrames(2);

            Assert.False(rateBanner.Visible);
        }

        /// <summary>
        /// Reads the banner's private field named "view" by reflection. If that field is renamed,
        /// GetField returns null and GetValue throws a NullReferenceException.
        /// </summary>
        private static BannerView View(BannerProvider banners, BannerPlacementId placement)
        {
            var banner = banners.Get(placement).Value;
            return (BannerView) banner.GetType().GetField("view", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(banner);
        }

        /// <summary>
        /// Clears the frame loop and the folder variable so the next test in the process starts
        /// from neither.
        /// </summary>
        public void Dispose()
        {
            FrameLoop.Reset();
            Environment.SetEnvironmentVariable(PlayerPrefs.FolderVariable, null);
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }
        }

        /// <summary>The games screen's answer (UnityGamesView): it always asks for the games banner.</summary>
        public class GamesScreen : MonoBehaviour, BannerShower
        {
            /// <summary>
            /// Observable.Return emits true once and completes.
            /// </summary>
            public UniRx.IObservable<bool> ShouldShowBanner() => Observable.Return(true);

            public BannerPlacementId GetPlacement() => BannerPlacementId.GamesScreen;
        }

        /// <summary>The question screen's answer (UnityClassicQuestionView): the banner its presenter toggles.</summary>
        public class QuestionScreen : MonoBehaviour, BannerShower
        {
            /// <summary>
            /// A new ReactiveProperty&lt;bool&gt; holds false, so the rate banner is not asked for
            /// until a test sets it.
            /// </summary>
            public readonly ReactiveProperty<bool> ShowBanner = new ReactiveProperty<bool>();

            public UniRx.IObservable<bool> ShouldShowBanner() => ShowBanner;

            public BannerPlacementId GetPlacement() => BannerPlacementId.RateScreen;
        }

        /// <summary>
        /// Every feature check returns true, so no placement is switched off by configuration.
        /// </summary>
        private class BannersOn : FeatureChecker
        {
            public override bool IsGamesBannerEnabled() => true;
            public override bool IsRateBannerEnabled() => true;
            public override bool IsHomeBannerEnabled() => true;
        }
    }
}
