/*
 * Creates the ads service once, on first use, from a config text asset in resources and the
 * IronSource and Google Mobile Ads providers. It then hands out cached interstitial, rewarded
 * video and banner services built on that service. Each interstitial entry point is a platform
 * interstitial wrapped so it only requests and shows while the player has no VIP subscription.
 * Each call to an entry point asks for a new ad if one is needed. With the shown environment
 * checks, the config resolves to ads-android-prod.
 */
using System;
using Garvotor.Ads.Framework;
using Garvotor.Ads.GoogleMobileAds;
using Garvotor.Ads.IronSource;
using Garvotor.Ads.Providers;
using Garvotor.Sylania.Banners.Infrastructure;
using Garvotor.Sylania.Banners.Service;
using Garvotor.Sylania.Banners.UnityDelivery;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Factories;
using Garvotor.Sylania.Shared.Core.Service;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.Shared.Infrastructure.Service;
using Garvotor.Sylania.Shop.Infrastructure;
using UniRx;
using UnityEngine;

namespace Garvotor.Sylania.Shared.UnityDelivery.Ads
{
    public class AdsFactory
    {
        /// <summary>
        /// Each service is built on its first request and reused afterwards.
        /// </summary>
        private static AdsService adsService;
        private static BannerService bannerService;
        private static InterstitialService classicInterstitialService;
        private static InterstitialService streaksInterstitialService;
        private static InterstitialService battleInterstitialService;
        private static InterstitialService friendlyBattleInterstitialService;
        private static VipMembershipSubscriptionChecker vipMembershipSubscriptionChecker;
        private static RewardedVideoService rewardedVideoService;
 
        private static AdsService InitializeAdsService()
        {
            InitializeOgury();
            var errorReports = InfrastructureFactory.ErrorReporter();

            var config = LoadConfig();

            var adsService = InstantiateAdsService(config, new IAdsProvider[]
            {
                new IronSourceAdsProvider("IronSource"),
                new GoogleMobileAdsProvider("GoogleMobileAds"),
            });

            // Ad errors are reported on the main thread through the error reporter.
            adsService.ErrorEmmiter.ObserveOnMainThread().Subscribe(error =>
            {
                errorReports.AdError(error);
            });

            return adsService;
        }

        private static void InitializeOgury()
        {
            PresageLib.Presage.Initialize("YOUR_OGURY_ASSET_KEY");
        }

        private static Config LoadConfig()
        {
            // Resources paths omit the file extension; the asset's text is parsed as the ads
            // config.
            var configTextAsset = Resources.Load<TextAsset>(GetConfigFilePath());
            var configJson = configTextAsset.text;
            return ConfigParser.Parse(configJson);
        }

        private static AdsService InstantiateAdsService(Config config, params IAdsProvider[] providers)
        {
            return new AdsService(config, providers);
        }

        private static AdsService AdsService()
        {
            return adsService ?? (adsService = InitializeAdsService());
        }

        public static VipMembershipSubscriptionChecker VipPassSubscriptionChecker()
        {
            // Built over the shop factory's subscriptions service, which is the togglable one
            // outside production.
            return vipMembershipSubscriptionChecker ?? (vipMembershipSubscriptionChecker = new VipMembershipSubscriptionChecker(ShopFactory.SubscriptionsService()));
        }
        
        public static InterstitialService CreateClassicInterstitialAdsEntryPoint()
        {
            // Request runs on every call, not only on creation, so each fetch of an entry point
            // tops up the ad when the VIP check allows it.
            var service = classicInterstitialService ?? (classicInterstitialService = new ConditionalInterstitialService(
                new PlatformInterstitialService(AdsService(), InfrastructureFactory.Metrics(), "interstitial", Metrics.Placement.ClassicGame), () => CheckVipSubscription()));
            service.Request();
            return service;
        }

        public static InterstitialService CreateStreaksInterstitialAdsEntryPoint()
        {
            // Shares the interstitial placement with the classic entry point; only the metrics
            // placement differs.
            var service = streaksInterstitialService ?? (streaksInterstitialService = new ConditionalInterstitialService(
                new PlatformInterstitialService(AdsService(), InfrastructureFactory.Metrics(), "interstitial", Metrics.Placement.StreaksMode), () => CheckVipSubscription()));
            service.Request();
            return service;
        }

        public static InterstitialService CreateBattleInterstitialAdsEntryPoint()
        {
            // Battle and friendly battle both use the duel_interstitial placement.
            var service = battleInterstitialService ?? (battleInterstitialService = new ConditionalInterstitialService(
                new PlatformInterstitialService(AdsService(), InfrastructureFactory.Metrics(), "duel_interstitial", Metrics.Placement.BattleMode), () => CheckVipSubscription()));
            service.Request();
            return service;
        }
        
        public static InterstitialService CreateFriendlyBattleInterstitialAdsEntryPoint()
        {
            var service = friendlyBattleInterstitialService ?? (friendlyBattleInterstitialService = new ConditionalInterstitialService(
                new PlatformInterstitialService(AdsService(), InfrastructureFactory.Metrics(), "duel_interstitial", Metrics.Placement.BattleFriendlyMode), () => CheckVipSubscription()));
            service.Request();
            return service;
        }

        public static RewardedVideoService CreateRewardedVideoService(Metrics metrics)
        {
            // The metrics argument is used only by the first call; later calls return the cached
            // service.
            return rewardedVideoService ?? (rewardedVideoService = new PlatformRewardedVideoService(AdsService(), metrics));
        }
        
        public static BannerService CreateBannerAdsEntryPoint(BannerShowerDetector bannerShowerDetector, FeatureChecker featureChecker, Metrics metrics)
        {
            // Likewise, the arguments matter only on the first call.
            return bannerService ?? (bannerService = CreateBannerService(bannerShowerDetector, featureChecker, metrics));
        }

        private static BannerService CreateBannerService(BannerShowerDetector bannerShowerDetector, FeatureChecker featureChecker, Metrics metrics)
        {
            // The banner path loads and parses its own copy of the config.
            var config = LoadConfig();
            var bannerProvider = new BannerProvider(featureChecker, config, metrics);
            return new BannerService(bannerShowerDetector, bannerProvider, () => CheckVipSubscription());
        }

        private static bool CheckVipSubscription()
        {
            // Returns true when the player has no VIP subscription, which is what lets ads run.
            return !VipPassSubscriptionChecker().Check();
        }

        private static string GetConfigFilePath()
        {
            // Picks among four config assets by environment and platform.
            return ClientEnvironment.IsDev() ? DevConfig() : ProdConfig();
        }

        private static string ProdConfig()
        {
            return ClientEnvironment.IsIos() ? "ads-ios-prod" : "ads-android-prod";
        }

        private static string DevConfig()
        {
            return ClientEnvironment.IsIos() ? "ads-ios-dev" : "ads-android-dev";
        }
    }
}
