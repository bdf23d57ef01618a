/*
 * Wraps a PlatformAdService for one interstitial placement, fixed at construction along with the
 * metrics placement used for reporting. Request asks the ad service for an ad only when none is
 * loaded for that placement, and PerformRequest reports the outcome to Metrics. Show returns a
 * deferred observable that tries to display the ad, reports whether it was shown, and emits one
 * unit either when the ad closes or at once if nothing was shown. Clicks and successful shows also
 * go to AdCounterService.
 */
using Garvotor.Ads.Framework;
using Garvotor.Sylania.Ads.Core.Services;
using Garvotor.Sylania.Shared.Infrastructure;
using UniRx;

namespace Garvotor.Sylania.Ads.Infrastructure
{
    public class PlatformInterstitialService : InterstitialService
    {
        private readonly PlatformAdService adsService;

        private readonly AdCounterService adCounterService;

        private readonly Metrics metrics;

        private readonly string placement;

        private readonly Metrics.Placement metricsPlacement;

        public PlatformInterstitialService(PlatformAdService adsService, AdCounterService adCounterService, Metrics metrics, string placement, Metrics.Placement metricsPlacement)
        {
            this.adsService = adsService;
            this.adCounterService = adCounterService;
            this.metrics = metrics;
            this.placement = placement;
            this.metricsPlacement = metricsPlacement;
        }

        public virtual void Request()
        {
            try
            {
                // If Has throws, the catch below still requests, so a failing check never leaves
                // the placement without a request.
                if (!adsService.Has(placement))
                {
                    UnityEngine.Debug.Log("[Ads] Requesting interstitial...");
                    PerformRequest();
                }
            }
            catch (System.Exception)
            {
                UnityEngine.Debug.Log("[Ads] Error checking interstitial, requesting new one...");
                PerformRequest();
            }
        }

        private void PerformRequest()
        {
            // The subscription is not kept. The first callback records the request metric and the
            // second records the error message.
            adsService.RxRequest(placement).Subscribe(() =>
            {
                metrics.InterstitialRequested(metricsPlacement);
            }, exception =>
            {
                metrics.InterstitialRequestError(metricsPlacement, exception.Message);
            });
        }

        public virtual IObservable<Unit> Show()
        {
            // Defer makes each subscription try its own show, and nothing is shown until someone
            // subscribes.
            return Observable.Defer(() =>
            {
                try
                {
                    UnityEngine.Debug.Log("[Ads] Attempting to show interstitial: " + metricsPlacement);
                    var observable = new Subject<Unit>();
                    var success = TryShowAds(observable);
                    SendShowMetric(success);

                    // When nothing is shown, the caller gets one unit at once, so a chain waiting
                    // on Show moves on instead of hanging. When the ad is shown, the unit comes
                    // from OnClose.
                    return success ? observable : Observable.ReturnUnit();
                }
                catch (System.Exception)
                {
                    // An exception here skips SendShowMetric, so such a failure leaves no shown
                    // metric.
                    return Observable.ReturnUnit();
                }
            });
        }

        private bool TryShowAds(Subject<Unit> observable)
        {
            // Returns the ad service's result. The close callback may run later and completes the
            // subject handed in, which ends the stream Show returned. Rewards are ignored for
            // interstitials.
            return adsService.Show(placement, new AdEvents
            {
                OnClose = () =>
                {
                    UnityEngine.Debug.Log("[Ads] Interstitial On Close executed: " + metricsPlacement);
                    metrics.InterstitialClosed(metricsPlacement);
                    observable.OnNext(Unit.Default);
                    observable.OnCompleted();
                },
                OnLeavingApplication = () =>
                {
                    adCounterService.TrackInterstitialClick();
                },
                OnReward = _ =>
                {
                    // ignored
                }
            });
        }

        private void SendShowMetric(bool success)
        {
            UnityEngine.Debug.LogWarning("[Ads] Interstitial " + (success ? string.Empty : "not ") + "shown: " + metricsPlacement);
            metrics.InterstitialShown(metricsPlacement, success);

            // Only a successful show counts toward the UA metric and the persisted interstitial
            // show count.
            if (success)
            {
                metrics.InterstitialShownForUA(metricsPlacement);
                adCounterService.TrackInterstitialShow();
            }
        }
    }
}
