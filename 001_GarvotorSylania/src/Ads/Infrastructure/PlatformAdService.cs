/*
 * Front for interstitial, rewarded and banner ads that cannot work until the ads configuration has
 * loaded. LoadConfiguration subscribes to the configuration source. When a configuration arrives,
 * CreateServices builds the AdsService with its IronSource and Google providers, then the banner
 * service, and only then publishes the configuration. Until that happens, Has and Show record an
 * AdsNotInitialized metric and return false, while RxRequest waits for the configuration. Errors
 * from the AdsService are forwarded through OnError.
 */
using System;
using Garvotor.Ads.Framework;
using Garvotor.Ads.GoogleMobileAds;
using Garvotor.Ads.IronSource;
using Garvotor.Sylania.Ads.Core.Domain;
using Garvotor.Sylania.Ads.Core.Services;
using Garvotor.Sylania.Ads.Infrastructure.Banners;
using Garvotor.Sylania.Ads.UnityDelivery;
using Garvotor.Sylania.AdsConfig.Core.Action;
using Garvotor.Sylania.Shared.Core.Domain;
using Garvotor.Sylania.Shared.Core.Service;
using Garvotor.Sylania.Shared.Infrastructure;
using UniRx;
using UnityEngine;
using Newtonsoft.Json;
using Garvotor.Ads.Providers;

namespace Garvotor.Sylania.Ads.Infrastructure
{
    public class PlatformAdService
    {
        /// <summary>
        /// Null until a configuration arrives, and rebuilt on each configuration, as is
        /// bannerService.
        /// </summary>
        private AdsService adService;
        private BannerService bannerService;
        private readonly Metrics metrics;
        private readonly FeatureChecker featureChecker;
        private readonly Func<bool> checkVipSubscription;
        private readonly AdCounterService adCounterService;
        private readonly BannerShowerDetector bannerShowerDetector;
        private readonly RetrieveAdConfiguration retrieveAdConfiguration;  
        
        private readonly ISubject<Exception> errorSubject = new Subject<Exception>();
        /// <summary>
        /// A replaying subject, so RxRequest calls made before or after the configuration arrives
        /// both see it.
        /// </summary>
        private readonly ISubject<Config> configSubject = new ReplaySubject<Config>();

        public PlatformAdService(FeatureChecker featureChecker, RetrieveAdConfiguration retrieveAdConfiguration, 
            Metrics metrics, AdCounterService adCounterService, BannerShowerDetector bannerShowerDetector, Func<bool> checkVipSubscription)
        {
            this.metrics = metrics;
            this.featureChecker = featureChecker;
            this.adCounterService = adCounterService;
            this.checkVipSubscription = checkVipSubscription;
            this.bannerShowerDetector = bannerShowerDetector;
            this.retrieveAdConfiguration = retrieveAdConfiguration;
        }

        public void LoadConfiguration()
        {
            // Each emitted configuration rebuilds both services and publishes again.
            retrieveAdConfiguration.Execute().Subscribe(CreateServices);
        }

        private void CreateServices(Config config)
        {
            Debug.Log("Ads Configuration: " + JsonConvert.SerializeObject(config));
            
            CreateInterstitialAndVideoService(config);
            CreateBannerService(config);

            // Published last, so anything reacting to the configuration finds both services
            // already built.
            configSubject.OnNext(config);
        }

        private void CreateBannerService(Config config)
        {
            BannerProvider bannerProvider = new BannerProvider(featureChecker, config, metrics, adCounterService);
            bannerService = new BannerService(bannerShowerDetector, bannerProvider, checkVipSubscription);
        }

        private void CreateInterstitialAndVideoService(Config config)
        {
            adService = new AdsService(
                config,
                new IAdsProvider[]
                {
                    new IronSourceAdsProvider("IronSource"),
                    new GoogleMobileAdsProvider("GoogleMobileAds")
                }
            );

            // Errors are moved to the main thread before they reach OnError subscribers.
            adService.ErrorEmmiter.ObserveOnMainThread().Subscribe(error => errorSubject.OnNext(error));
        }

        public IObservable<Exception> OnError()
        {
            return errorSubject;
        }

        public IObservable<Unit> RxRequest(string placement)
        {
            // Each configuration emitted, including the one replayed to late callers, starts one
            // request for the placement. Results are delivered on the main thread.
            return configSubject.SelectMany(_ => adService.RxRequest(placement).ObserveOnMainThread());
        }

        public bool Has(string placement)
        {
            if (adService == null)
            {
                metrics.AdsNotInitialized("has", placement);
                return false;
            }

            return adService.Has(placement);
        }

        public bool Show(string placement, AdEvents events)
        {
            if (adService == null)
            {
                metrics.AdsNotInitialized("show", placement);
                return false;
            }

            return adService.Show(placement, events);
        }

        public bool ShowBanner(BannerPlacementId placement)
        {
            if (adService == null)
            {
                // The placement is reported by its metrics name, just as the other calls report
                // their string placements.
                metrics.AdsNotInitialized("show_banner", placement.GetMetricsName());
                return false;
            }

            return bannerService.Show(placement);
        }

        public bool HideBanners()
        {
            // Returns false before any configuration has produced a banner service.
            if (bannerService == null) return false;

            bannerService.Hide();
            return true;
        }
    }
}
