/*
 * Wraps a Google Mobile Ads banner view and exposes its load, failure and open callbacks as
 * observables. The constructor creates the subjects, one reusable ad request and the view. It
 * wires the view's events into the subjects and hides the view at once. Show then makes the view
 * visible and requests an ad.
 */
using System;
using GoogleMobileAds.Api;
using UniRx;
using UnityEngine;
using Garvotor.Sylania.Ads.Core.Domain;

namespace Garvotor.Sylania.Ads.Infrastructure.Banners
{
    public class GoogleBanner : Banner
    {
        private readonly string adUnit;
        
        /// <summary>
        /// These are plain subjects, not replaying ones, so events raised before a subscriber
        /// attaches are lost; BannerProvider subscribes during its own constructor, before any Show
        /// can load an ad.
        /// </summary>
        private ISubject<Unit> onAdLoadSuccessSubject;
        private ISubject<Unit> onAdLoadFailedSubject;
        private ISubject<Unit> onAdClickedSubject;

        private AdRequest request;
        private BannerView view;

        public GoogleBanner(string adUnit, AdSize size, AdPosition position)
        {
            this.adUnit = adUnit;
            
            Initialize(adUnit, size, position);
        }

        private void Initialize(string addUnit, AdSize size, AdPosition position)
        {
            onAdLoadSuccessSubject = new Subject<Unit>();
            onAdLoadFailedSubject = new Subject<Unit>();
            onAdClickedSubject = new Subject<Unit>();

            request = new AdRequest.Builder().Build();

            view = new BannerView(addUnit, size, position);
            view.OnAdLoaded += (_, __) => DoOnAdLoadSuccess();
            view.OnAdFailedToLoad += (_, __) => DoOnAdLoadFailed();
            // The opening event is what counts as a click for the metrics and the ad counter.
            view.OnAdOpening += (_, __) => DoOnAdClicked();
            
            // Starts hidden, so nothing appears until BannerService asks for this placement.
            Hide();
        }

        public void Show()
        {
            Debug.Log("[Ads] Showing banner... " + adUnit);

            view.Show();
            // Each Show issues a fresh load with the same request, so showing the banner again
            // loads a new ad.
            LoadAd();
        }

        public void Hide()
        {
            Debug.Log("[Ads] Hiding banner... " + adUnit);
            view.Hide();
        }
        
        public IObservable<Unit> OnAdLoadSuccess()
        {
            return onAdLoadSuccessSubject;
        }

        public IObservable<Unit> OnAdLoadFailed()
        {
            return onAdLoadFailedSubject;
        }
        
        public IObservable<Unit> OnAdClicked()
        {
            return onAdClickedSubject;
        }

        private void DoOnAdLoadFailed()
        {
            Debug.LogWarning("[Ads] Banner failed to load... " + adUnit);
            onAdLoadFailedSubject.OnNext(Unit.Default);
        }

        private void DoOnAdLoadSuccess()
        {
            Debug.Log("[Ads] Banner loaded... " + adUnit);
            onAdLoadSuccessSubject.OnNext(Unit.Default);
        }
        
        private void DoOnAdClicked()
        {
            Debug.Log("[Ads] Banner clicked... " + adUnit);
            onAdClickedSubject.OnNext(Unit.Default);
        }

        private void LoadAd()
        {
            Debug.Log("[Ads] Requesting banner... " + adUnit);
            view.LoadAd(request);
        }
    }
}
