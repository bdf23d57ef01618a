/*
 * Builds one banner for each of three placements when it is constructed and hands them out by
 * placement. Each placement gets its ad unit from the config entry with a fixed id. It gets a
 * GoogleBanner when its feature flag is on and a DummyBanner otherwise. Every banner's load and
 * click streams are then subscribed so that each event is reported to metrics, tagged with its
 * placement. BannerService reads the banners through Get and GetAll, both virtual.
 */
using System.Collections.Generic;
using System.Linq;
using Garvotor.Ads.Framework;
using Garvotor.Sylania.Banners.Domain;
using Garvotor.Collections;
using Garvotor.Sylania.Shared.Core.Service;
using Garvotor.Sylania.Shared.Infrastructure;
using UniRx;
using UnityEngine;
using GoogleMobileAds.Api;

namespace Garvotor.Sylania.Banners.Infrastructure
{
    public class BannerProvider
    {
        private readonly FeatureChecker featureChecker;
        private readonly Metrics metrics;

        /// <summary>
        /// Keyed by placement and filled only in the public constructor.
        /// </summary>
        private readonly Map<BannerPlacement, Banner> placements = Map.Empty<BannerPlacement, Banner>();

        /// <summary>
        /// The protected parameterless constructor leaves featureChecker and metrics null and the
        /// map empty.
        /// </summary>
        protected BannerProvider()
        {
        }

        public BannerProvider(FeatureChecker featureChecker, Config config, Metrics metrics)
        {
            this.featureChecker = featureChecker;
            this.metrics = metrics;
            placements.Put(BannerPlacement.HomeScreen, HomeBanner(GetAdUnit(config, "banner")));
            placements.Put(BannerPlacement.GamesScreen, GamesBanner(GetAdUnit(config, "tabbanner")));
            placements.Put(BannerPlacement.RateScreen, RateBanner(GetAdUnit(config, "questionratebanner")));

            // Subscriptions are made once here, so a banner fires its metrics for as long as the
            // provider exists.
            placements.ForEach(ListerBannerEvents);
        }

        private static string GetAdUnit(Config config, string id)
        {
            // Enumerable.First throws InvalidOperationException if no config placement has this
            // id.
            var placement = config.Placements.First(p => p.Id == id);
            var unit =  placement.AdUnitId;

            return unit;
        }

        private Banner HomeBanner(string adUnit)
        {
            var isEnabled = featureChecker.IsHomeBannerEnabled();

            if (!isEnabled)
            {
                return new DummyBanner(adUnit);
            }

            // Home and games banners sit at the top of the screen. The rate banner goes at the
            // bottom.
            return new GoogleBanner(adUnit, AdSize.Banner, AdPosition.Top);
        }

        private Banner GamesBanner(string adUnit)
        {
            var isEnabled = featureChecker.IsGamesBannerEnabled();

            if (!isEnabled)
            {
                return new DummyBanner(adUnit);
            }

            return new GoogleBanner(adUnit, AdSize.Banner, AdPosition.Top);
        }

        private Banner RateBanner(string adUnit)
        {
            var isEnabled = featureChecker.IsRateBannerEnabled();

            if (!isEnabled)
            {
                return new DummyBanner(adUnit);
            }

            return new GoogleBanner(adUnit, AdSize.Banner, AdPosition.Bottom);
        }

        private void ListerBannerEvents(BannerPlacement placement, Banner banner)
        {
            // A load success records true for this placement and a load failure records false.
            banner.OnAdLoadSuccess().Subscribe(_ => metrics.BannerLoad(placement, true));
            banner.OnAdLoadFailed().Subscribe(_ => metrics.BannerLoad(placement, false));
            banner.OnAdClicked().Subscribe(_ => metrics.BannerClicked(placement));
        }

        public virtual Banner Get(BannerPlacement type)
        {
            return placements[type];
        }

        /// <summary>
        /// Returns every banner, including DummyBanner instances.
        /// </summary>
        public virtual List<Banner> GetAll()
        {
            return placements.Values();
        }
    }
}
