/*
 * Builds and caches the game's ad services in static state. CreateAdsService initializes Ogury and
 * parses the platform's ads configuration from the app config service. It then constructs an
 * AdsService over IronSource and Google Mobile Ads providers, initializes AppLovin and routes the
 * service's errors to the error reporter on the main thread. The interstitial, rewarded video and
 * banner entry points do not use that return value; they fetch the shared AdsService and
 * AdCounterService from AdsProvider. Each entry point builds one instance in a static field on its
 * first call and returns it after that, and interstitials and banners are gated by the VIP check.
 */
using Garvotor.Ads.Framework;
using Garvotor.Ads.GoogleMobileAds;
using Garvotor.Ads.IronSource;
using Garvotor.Ads.Providers;
using Garvotor.Sylania.Ads.Core.Services;
using Garvotor.Sylania.Ads.Infrastructure.Banners;
using Garvotor.Sylania.Ads.Infrastructure.Provider;
using Garvotor.Sylania.Ads.UnityDelivery;
using Garvotor.Sylania.AppConfiguration.Infraestructure;
using Garvotor.Sylania.Shared.Core.Factories;
using Garvotor.Sylania.Shared.Core.Service;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.Shop.Infrastructure;
using Garvotor.Sylania.Shop.Infrastructure.Provider;
using GoogleMobileAds.Api.Mediation.AppLovin;
using PresageLib;
using UniRx;
using UnityEngine;

namespace Garvotor.Sylania.Ads.Infrastructure
{
    public class AdsFactory
    {
        /// <summary>
        /// Static caches, one per entry point; they are filled lazily and nothing in this class
        /// resets them.
        /// </summary>
        private static BannerService bannerService;

        private static InterstitialService classicInterstitialService;
        private static InterstitialService streaksInterstitialService;
        private static InterstitialService battleInterstitialService;
        private static InterstitialService friendlyBattleInterstitialService;

        private static VipMembershipSubscriptionChecker vipMembershipSubscriptionChecker;

        private static RewardedVideoService rewardedVideoService;

        /// <summary>
        /// Not cached: each call initializes the SDKs again and builds a new AdsService with its
        /// own error subscription.
        /// </summary>
        public static AdsService CreateAdsService()
        {
            InitializeOgury();
            var errorReports = InfrastructureFactory.ErrorReporter();
            var config = LoadConfig();

            var adsService = InstantiateAdsService(config, new IAdsProvider[]
            {
                new IronSourceAdsProvider("IronSource"),
                new GoogleMobileAdsProvider("GoogleMobileAds")
            });

            // Errors are moved onto Unity's main thread before reaching the error reporter; the
            // subscription's disposable is discarded, so it stays active as long as the emitter
            // does.
            adsService.ErrorEmmiter.ObserveOnMainThread().Subscribe(error => { errorReports.AdError(error); });
            return adsService;
        }

        private static void InitializeOgury()
        {
            Presage.Initialize("YOUR_OGURY_ASSET_KEY");
        }

        /// <summary>
        /// Fetches the raw configuration string, logs it through Debug.Log, then parses it into a
        /// Config; this runs once per CreateAdsService call and once per banner service creation.
        /// </summary>
        private static Config LoadConfig() 
        {
            var adsConfig = GetAdsConfig();
            Debug.Log("Ads Configuration: " + adsConfig);
            return ConfigParser.Parse(adsConfig);
        }

        /// <summary>
        /// Picks the app config key by platform: iOS reads ads_configuration_ios, and every other
        /// platform reads ads_configuration_android.
        /// </summary>
        private static string GetAdsConfig()
        {
            if (ClientEnvironment.IsIos())
            {
                return AppConfigServiceFactory.AppConfigService().GetConfig("ads_configuration_ios");
            }
            else
            {
                return AppConfigServiceFactory.AppConfigService().GetConfig("ads_configuration_android");
            }
        }

        private static AdsService InstantiateAdsService(Config config, params IAdsProvider[] providers) 
        {
            var adsService = new AdsService(config, providers);
            AppLovin.Initialize();
            return adsService;
        }

        /// <summary>
        /// Returns the shared service from AdsProvider, not the one CreateAdsService builds; the
        /// entry points below depend on this.
        /// </summary>
        private static AdsService AdsService()
        {
            return AdsProvider.ProvideAdsService();
        }

        private static AdCounterService AdCounterService()
        {
            return AdsProvider.ProvideAdCounterService();
        }

        /// <summary>
        /// Called on every CheckVipSubscription evaluation, so the checker is fetched from the shop
        /// provider each time the condition is tested.
        /// </summary>
        public static VipMembershipSubscriptionChecker VipPassSubscriptionChecker()
        {
            return ShopSubscriptionsServiceProvider.ProvideVipSubscriptionsChecker();
        }

        public static InterstitialService CreateClassicInterstitialAdsEntryPoint()
        {
            // Built once: the VIP-gated wrapper around a platform interstitial with the
            // "interstitial" ad key and the ClassicGame placement; later calls reuse it.
            classicInterstitialService = classicInterstitialService ?? 
                new ConditionalInterstitialService(
                    new PlatformInterstitialService(AdsService(), AdCounterService(), InfrastructureFactory.Metrics(), "interstitial", Metrics.Placement.ClassicGame), 
                    CheckVipSubscription);
            var instance = classicInterstitialService;
            // Request runs on every call, including when the cached instance is returned, so each
            // entry point call asks for another interstitial.
            instance.Request();
            return instance;
        }

        public static InterstitialService CreateStreaksInterstitialAdsEntryPoint()
        {
            streaksInterstitialService = streaksInterstitialService ?? 
                new ConditionalInterstitialService(
                    new PlatformInterstitialService(AdsService(), AdCounterService(), InfrastructureFactory.Metrics(), "interstitial", Metrics.Placement.StreaksMode), 
                    CheckVipSubscription); 
            var instance = streaksInterstitialService;
            instance.Request();
            return instance;
        }

        public static InterstitialService CreateBattleInterstitialAdsEntryPoint()
        {
            // Battle and friendly battle share the "duel_interstitial" key but keep separate
            // instances, and each reports its own placement.
            battleInterstitialService = battleInterstitialService ?? 
                new ConditionalInterstitialService(
                    new PlatformInterstitialService(AdsService(), AdCounterService(), InfrastructureFactory.Metrics(), "duel_interstitial", Metrics.Placement.BattleMode), 
                    CheckVipSubscription); 
            var instance = battleInterstitialService;
            instance.Request();
            return instance;
        }

        public static InterstitialService CreateFriendlyBattleInterstitialAdsEntryPoint()
        {
            friendlyBattleInterstitialService = friendlyBattleInterstitialService ?? 
                new ConditionalInterstitialService(
                    new PlatformInterstitialService(AdsService(), AdCounterService(), InfrastructureFactory.Metrics(), "duel_interstitial", Metrics.Placement.BattleFriendlyMode), 
                    CheckVipSubscription); 
            var instance = friendlyBattleInterstitialService;
            instance.Request();
            return instance;
        }

        /// <summary>
        /// The metrics argument is used only on the first call; later calls return the cached
        /// service and ignore it.
        /// </summary>
        public static RewardedVideoService CreateRewardedVideoService(Metrics metrics) 
        {
            return rewardedVideoService
                   ?? (rewardedVideoService = new PlatformRewardedVideoService(AdsService(), AdCounterService(), metrics));
        }

        /// <summary>
        /// Uses the same caching as the rewarded video service: the detector, feature checker and
        /// metrics only matter on the first call.
        /// </summary>
        public static BannerService CreateBannerAdsEntryPoint(BannerShowerDetector bannerShowerDetector, FeatureChecker featureChecker, Metrics metrics)
        {
            return bannerService
                    ?? (bannerService = CreateBannerService(bannerShowerDetector, featureChecker, metrics));
        }

        private static BannerService CreateBannerService(BannerShowerDetector bannerShowerDetector, FeatureChecker featureChecker, Metrics metrics)
        {
            // Loads and parses the ads configuration again instead of reusing one from
            // CreateAdsService, so the config is fetched and logged a second time.
            var config = LoadConfig();
            var bannerProvider = new BannerProvider(featureChecker, config, metrics, AdCounterService());
            return new BannerService(bannerShowerDetector, bannerProvider, CheckVipSubscription);
        }

        /// <summary>
        /// Returns the negation of the VIP checker's Check result; this delegate is the condition
        /// handed to every ConditionalInterstitialService and to BannerService.
        /// </summary>
        private static bool CheckVipSubscription()
        {
            return !VipPassSubscriptionChecker().Check();
        }

        private static string GetConfigFilePath()
        {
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
