/*
 * Builds and caches the app's ad services as static singletons. CreateAdsService initializes the
 * third-party SDKs, builds a PlatformAdService and starts loading its configuration. The
 * interstitial, rewarded video and banner entry points each create their service on the first
 * call, keep it in a static field and return the same instance afterwards. Each interstitial and
 * banner service built here is gated by the VIP subscription checker, so ads are requested or
 * shown only while its Check returns false. The platform service and the ad counter come from
 * AdsProvider.
 */
using System;
using Garvotor.Ads.Framework;
using Garvotor.Ads.GoogleMobileAds;
using Garvotor.Ads.IronSource;
using Garvotor.Sylania.Ads.Core.Services;
using Garvotor.Sylania.Ads.Infrastructure.Banners;
using Garvotor.Sylania.Ads.Infrastructure.Provider;
using Garvotor.Sylania.AdsConfig.Core.Action;
using Garvotor.Sylania.AdsConfig.Infrastructure;
using Garvotor.Sylania.AdsConfig.Infrastructure.Providers;
using Garvotor.Sylania.AdsConfig.Infrastructure.Repository;
using Garvotor.Sylania.Shared.Core.Domain;
using Garvotor.Sylania.Shared.Core.Factories;
using Garvotor.Sylania.Shared.Core.Service;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.Shared.Infrastructure.Provider;
using Garvotor.Sylania.Shop.Infrastructure;
using Garvotor.Sylania.Shop.Infrastructure.Provider;
using Garvotor.Sylania.Ads.UnityDelivery;
using GoogleMobileAds.Api;
using GoogleMobileAds.Api.Mediation.AppLovin;
using UniRx;
using UnityEngine;
using PresageLib;

namespace Garvotor.Sylania.Ads.Infrastructure.Factories
{
    public class AdsFactory
    {
        /// <summary>
        /// Static caches are filled on first use; once a value is stored, the arguments of later
        /// calls are ignored.
        /// </summary>
        private static BannerService bannerService;

        private static InterstitialService classicInterstitialService;
        private static InterstitialService streaksInterstitialService;
        private static InterstitialService battleInterstitialService;
        private static InterstitialService friendlyBattleInterstitialService;

        private static VipMembershipSubscriptionChecker vipMembershipSubscriptionChecker;
        private static RewardedVideoService rewardedVideoService;

        public static PlatformAdService CreateAdsService(BannerShowerDetector bannerShowerDetector)
        {
            // SDK initialization runs before the PlatformAdService is built and before its
            // configuration is loaded.
            InitializeOgury();
            InitializeAppLovin();

            ErrorReporter errorReports = InfrastructureFactory.ErrorReporter();

            PlatformAdService adService = InstantiateAdsService(bannerShowerDetector);
            // Starts the configuration load; until the configuration arrives, Has and Show on the
            // returned service report false.
            adService.LoadConfiguration();

            // The error subject does not replay, so only errors raised after this subscription
            // reach the reporter.
            adService.OnError().Subscribe(errorReports.AdError);

            return adService;
        }

        private static void InitializeOgury()
        {
            Presage.Initialize("OGURY_ASSET_KEY");
        }

        private static void InitializeAppLovin()
        {
            AppLovin.Initialize();
        }

        private static PlatformAdService InstantiateAdsService(BannerShowerDetector bannerShowerDetector)
        {
            Metrics metrics = SharedServicesProvider.ProvideMetrics();

            FeatureChecker featureChecker = InfrastructureFactory.FeatureChecker();
            RetrieveAdConfiguration retrieveAdConfiguration = AdsConfigProvider.RetrieveConfigByToggleAndAvailability();
            
            // CheckVipSubscription is passed as the banner activity check, so banners built by
            // PlatformAdService show only while the VIP checker's Check returns false.
            return new PlatformAdService(featureChecker, retrieveAdConfiguration, metrics, AdCounterService(),
                bannerShowerDetector, CheckVipSubscription);
        }

        private static PlatformAdService AdsService(BannerShowerDetector bannerDetector)
        {
            // The interstitial and rewarded services take their platform service from AdsProvider,
            // not from CreateAdsService.
            return AdsProvider.ProvideAdsService(bannerDetector);
        }

        private static AdCounterService AdCounterService()
        {
            return AdsProvider.ProvideAdCounterService();
        }

        public static VipMembershipSubscriptionChecker VipPassSubscriptionChecker()
        {
            return ShopSubscriptionsServiceProvider.ProvideVipSubscriptionsChecker();
        }

        public static InterstitialService CreateClassicInterstitialAdsEntryPoint(BannerShowerDetector bannerDetector)
        {
            // Built once and cached, keeping the detector passed on the first call. Request runs
            // on every call, cached or not, so each call asks for a new interstitial when the
            // predicate allows.
            InterstitialService service = classicInterstitialService ?? (classicInterstitialService = new ConditionalInterstitialService(
                                              new PlatformInterstitialService(AdsService(bannerDetector), AdCounterService(), InfrastructureFactory.Metrics(),
                                              "interstitial", Metrics.Placement.ClassicGame),
                                              () => !VipPassSubscriptionChecker().Check()));

            service.Request();
            return service;
        }

        public static InterstitialService CreateStreaksInterstitialAdsEntryPoint(BannerShowerDetector bannerDetector)
        {
            InterstitialService service = streaksInterstitialService ?? (streaksInterstitialService =
                                              new ConditionalInterstitialService(new PlatformInterstitialService(AdsService(bannerDetector), AdCounterService(), InfrastructureFactory.Metrics(),
                                                  "interstitial", Metrics.Placement.StreaksMode),
                                                  () => !VipPassSubscriptionChecker().Check()));

            service.Request();
            return service;
        }

        public static InterstitialService CreateBattleInterstitialAdsEntryPoint(BannerShowerDetector bannerDetector)
        {
            // Battle and friendly battle share the "duel_interstitial" placement and differ only
            // in the metrics placement.
            InterstitialService service = battleInterstitialService ?? (battleInterstitialService = new ConditionalInterstitialService(
                                              new PlatformInterstitialService(AdsService(bannerDetector), AdCounterService(), InfrastructureFactory.Metrics(),
                                                  "duel_interstitial", Metrics.Placement.BattleMode),
                                              () => !VipPassSubscriptionChecker().Check()));

            service.Request();
            return service;
        }

        public static InterstitialService CreateFriendlyBattleInterstitialAdsEntryPoint(BannerShowerDetector bannerDetector)
        {
            InterstitialService service = friendlyBattleInterstitialService ??
                                          (friendlyBattleInterstitialService =
                                              new ConditionalInterstitialService(
                                                  new PlatformInterstitialService(AdsService(bannerDetector), AdCounterService(),
                                                      InfrastructureFactory.Metrics(), "duel_interstitial", Metrics.Placement.BattleFriendlyMode), () => !VipPassSubscriptionChecker().Check()));

            service.Request();
            return service;
        }

        public static RewardedVideoService CreateRewardedVideoService(Metrics metrics, BannerShowerDetector bannerDetector)
        {
            // Cached on the first call, so later calls keep the first metrics and detector. Unlike
            // the interstitial entry points, it triggers no request.
            return rewardedVideoService ?? 
                   (rewardedVideoService = new PlatformRewardedVideoService(AdsService(bannerDetector), AdCounterService(), metrics));
        }

        public static BannerService CreateBannerAdsEntryPoint(BannerShowerDetector bannerShowerDetector, 
            FeatureChecker featureChecker, Metrics metrics)
        {
            return bannerService ?? (bannerService = CreateBannerService(bannerShowerDetector, featureChecker, metrics));
        }

        private static BannerService CreateBannerService(BannerShowerDetector bannerShowerDetector, 
            FeatureChecker featureChecker, Metrics metrics)
        {
            // Reads its configuration synchronously from an in-memory repository built with an
            // environment resolver and a platform resolver. This is independent of the
            // configuration that PlatformAdService loads.
            InMemoryAdConfigurationRepository repository = new InMemoryAdConfigurationRepository(new EnvironmentResolverByVersionName(), new PlatformResolverByCompilationDirective());
            Config config = repository.GetConfiguration();
            BannerProvider bannerProvider = new BannerProvider(featureChecker, config, metrics, AdCounterService());
            // Same gate as the interstitials: banners show only while the VIP checker's Check
            // returns false.
            return new BannerService(bannerShowerDetector, bannerProvider, () => !VipPassSubscriptionChecker().Check());
        }

        private static bool CheckVipSubscription()
        {
            // Returns the negation of the VIP check, so true here means ads may be shown.
            return !VipPassSubscriptionChecker().Check();
        }
    }
}
