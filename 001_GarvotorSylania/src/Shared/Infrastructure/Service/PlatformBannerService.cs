/*
 * Drives a single banner placement through the ads framework and logs each step. Only failed shows
 * are reported to metrics.
 */
using Garvotor.Ads.Framework;
using Garvotor.Sylania.Shared.UnityDelivery.Ads;
using UnityEngine;

namespace Garvotor.Sylania.Shared.Infrastructure.Service {
    public class PlatformBannerService : Shared.UnityDelivery.Ads.BannerService {
        private readonly AdsService adsService;
        private readonly string placement;
        private readonly Metrics metrics;

        public PlatformBannerService() {}

        public PlatformBannerService(
            AdsService adsService,
            Metrics metrics,
            string placement) {
            this.adsService = adsService;
            this.metrics = metrics;
            this.placement = placement;
            // The first request is issued during construction, so building the object already
            // calls the ads service.
            Request();
        }

        public virtual void Request() {
            Debug.Log("[Ads] Requesting banner... " + placement);
            adsService.Request(placement);
        }

        public virtual void Show() {
            Debug.Log("[Ads] Attempting to show banner: " + placement);
            // Show returns whether the banner was displayed. OnClose logs the shown message; the
            // leaving-application and reward callbacks do nothing.
            var wasShown = adsService.Show(placement, new AdEvents {
                OnClose = () => Debug.Log("[Ads] Banner shown: " + placement),
                OnLeavingApplication = () => {},
                OnReward = _ => {}
            });
            
            if(!wasShown) {
                Debug.LogWarning("[Ads] Banner not shown: " + placement);
                // The success path sends nothing to metrics; only this false result is reported.
                metrics.BannerShown(placement, false);
            }
        }


        public void Hide() {
            // Any exception from hiding is caught and logged as a warning, so it does not reach
            // the caller.
            try {
                Debug.Log("[Ads] Attempting to hide banner: " + placement);
                adsService.HideBanner(placement);
            } catch {
                Debug.LogWarning("[Ads] Could not hide banner: " + placement);
            }
        }
    }
}
