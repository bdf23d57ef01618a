/*
 * Requests and shows one ad placement through the ads service and records metrics for each step.
 * Request loads an ad only when none is held for the placement. Show exposes the result as an
 * observable that emits once and completes. That happens when the ad closes, or immediately when
 * nothing could be shown.
 */
using System;
using Garvotor.Ads.Framework;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.Shared.UnityDelivery.Ads;
using UniRx;
using UnityEngine;

namespace Garvotor.Sylania.Shared.Infrastructure.Service
{
    public class PlatformInterstitialService : InterstitialService
    {
        readonly AdsService adsService;
        readonly Metrics metrics;
        readonly string placement;
        readonly Metrics.Placement metricsPlacement;

        public PlatformInterstitialService(AdsService adsService, Metrics metrics, string placement, Metrics.Placement metricsPlacement)
        {
            this.adsService = adsService;
            this.metrics = metrics;
            this.placement = placement;
            this.metricsPlacement = metricsPlacement;
        }


        public virtual void Request()
        {
            try
            {
                // Skips the request when an ad is already loaded for this placement.
                if (!adsService.Has(placement))
                {
                    Debug.Log("[Ads] Requesting interstitial...");
                    PerformRequest();
                }
            }
            catch (Exception e)
            {
                // If the availability check throws, a new request is made anyway.
                Debug.Log("[Ads] Error checking interstitial, requesting new one...");
                PerformRequest();
            }
        }

        void PerformRequest()
        {
            // The request result only feeds metrics; nothing waits on it.
            adsService.RxRequest(placement).Subscribe(() =>
            {
                metrics.InterstitialRequested(metricsPlacement);
            }, (exception) =>
            {
                metrics.InterstitialRequestError(metricsPlacement, exception.Message);
            });
        }

        public virtual IObservable<Unit> Show()
        {
            // Deferred so the show attempt and its metrics happen on each subscription, not when
            // Show is called.
            return Observable.Defer(() =>
            {
                try
                {
                    Debug.Log($"[Ads] Attempting to show interstitial: {metricsPlacement}");
                    var observable = new Subject<Unit>();
                    var success = TryShowAds(observable);
                    SendShowMetric(success);

                    // A successful show returns the subject, which emits when OnClose fires; a
                    // failed or throwing attempt returns a single Unit at once.
                    return success ? observable : Observable.ReturnUnit();
                }
                catch (Exception e)
                {
                    return Observable.ReturnUnit();
                }
            });
        }

        bool TryShowAds(Subject<Unit> observable)
        {
            // Returns whether the ads service accepted the show request; for interstitials only
            // OnClose has an effect.
            return adsService.Show(placement, new AdEvents
            {
                OnClose = () =>
                {
                    Debug.Log($"[Ads] Interstitial On Close executed: {metricsPlacement}");
                    metrics.InterstitialClosed(metricsPlacement);
                    observable.OnNext(Unit.Default);
                    observable.OnCompleted();
                },
                OnLeavingApplication = () =>
                {
                },
                OnReward = (_) =>
                {
                }
            });
        }

        void SendShowMetric(bool success)
        {
            Debug.LogWarning($"[Ads] Interstitial {(success ? string.Empty : "not ")}shown: {metricsPlacement}");
            metrics.InterstitialShown(metricsPlacement, success);
            // The UA metric is sent only for ads actually shown.
            if (success)
            {
                metrics.InterstitialShownForUA(metricsPlacement);
            }
        }
    }
}
