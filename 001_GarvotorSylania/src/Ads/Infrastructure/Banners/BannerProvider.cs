/*
 * Builds at most one banner per placement from the ads configuration and reports their load and
 * click events. The constructor looks up each configuration id and creates a banner only when an
 * ad unit exists. The feature checks decide whether that banner is a Google banner or one that
 * only logs. It then subscribes metrics to every stored banner. Get and GetAll read the same map,
 * which only the constructor fills.
 */
using System;
using System.Collections.Generic;
using Garvotor.Ads.Framework;
using Garvotor.Collections;
using Garvotor.Sylania.Ads.Core.Domain;
using Garvotor.Sylania.Ads.Core.Services;
using Garvotor.Sylania.Shared.Core.Service;
using Garvotor.Sylania.Shared.Infrastructure;
using Functional.Maybe;
using GoogleMobileAds.Api;
using UniRx;

namespace Garvotor.Sylania.Ads.Infrastructure.Banners
{
    public class BannerProvider
    {
        /// <summary>
        /// Holds only the placements whose ad unit was found in the configuration; an absent id
        /// leaves no entry.
        /// </summary>
        private readonly Garvotor.Collections.Map<BannerPlacementId, Banner> placements = Garvotor.Collections.Map.Empty<BannerPlacementId, Banner>();

        private readonly FeatureChecker featureChecker;
        private readonly Metrics metrics;
        private readonly AdCounterService adCounterService;

        protected BannerProvider(){}

        public BannerProvider(FeatureChecker featureChecker, Config config, Metrics metrics, AdCounterService adCounterService)
        {
            this.featureChecker = featureChecker;
            this.metrics = metrics;
            this.adCounterService = adCounterService;
            
            // A configuration without the "banner" id yields Nothing, so Do skips the Put and the
            // home placement stays empty.
            GetAdUnit(config, "banner").Do(
                adUnit => placements.Put(BannerPlacementId.HomeScreen, HomeBanner(adUnit)));

            GetAdUnit(config, "tabbanner").Do(
                adUnit => placements.Put(BannerPlacementId.GamesScreen, GamesBanner(adUnit)));
            
            GetAdUnit(config, "questionratebanner").Do(
                adUnit => placements.Put(BannerPlacementId.RateScreen, RateBanner(adUnit)));

            // Runs after all the Puts, so each created banner gets exactly one set of
            // subscriptions.
            placements.ForEach(ListerBannerEvents);
        }

        public virtual Maybe<Banner> Get(BannerPlacementId type)
        {
            // Returns Nothing for placements absent from the map, which BannerService turns into a
            // false result.
            return placements.ContainsKey(type) ? placements[type].ToMaybe() : Maybe<Banner>.Nothing;
        }

        public virtual List<Banner> GetAll()
        {
            return placements.Values();            
        }

        private static Maybe<string> GetAdUnit(Config config, string id)
        {
            // Takes the first placement with a matching id; any later duplicates are ignored.
            return config.Placements.FirstMaybe(p => p.Id == id).Select(placement => placement.AdUnitId);
        }

        private Banner HomeBanner(string adUnit)
        {
            var isHomeBannerEnabled = featureChecker.IsHomeBannerEnabled();
            // When the feature is off the placement still exists, so Show succeeds but only logs.
            if (!isHomeBannerEnabled) return new DummyBanner(adUnit);

            return new GoogleBanner(adUnit, AdSize.Banner, AdPosition.Top);
        }

        private Banner GamesBanner(string adUnit)
        {
            var isGamesBannerEnabled = featureChecker.IsGamesBannerEnabled();
            if (!isGamesBannerEnabled) return new DummyBanner(adUnit);

            return new GoogleBanner(adUnit, AdSize.Banner, AdPosition.Top);
        }

        private Banner RateBanner(string adUnit)
        {
            var isRateBannerEnabled = featureChecker.IsRateBannerEnabled();
            if (!isRateBannerEnabled) return new DummyBanner(adUnit);

            return new GoogleBanner(adUnit, AdSize.Banner, AdPosition.Bottom);
        }
        
        private void ListerBannerEvents(BannerPlacementId placement, Banner banner)
        {
            banner.OnAdLoadSuccess().ObserveOnMainThread().Subscribe(_ => metrics.BannerLoad(placement, true));
            banner.OnAdLoadFailed().ObserveOnMainThread().Subscribe(_ => metrics.BannerLoad(placement, false));

            banner.OnAdClicked().ObserveOnMainThread().Subscribe(_ =>
            {
                metrics.BannerClicked(placement);
                adCounterService.TrackBannerClick();
            });
        }
    }
}
