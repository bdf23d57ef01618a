/*
 * Wraps a loaded InterstitialAd as an IInterstitial whose SDK handlers are attached only when it
 * is shown. The close event emits once and then completes the close stream, and the ad counts as
 * used as soon as Show is asked.
 */
using System;
using Garvotor.Ads.Formats;
using GoogleMobileAds.Api;
using UniRx;

namespace Garvotor.Ads.GoogleMobileAds
{
    /// <summary>
    /// A loaded InterstitialAd; its close and leave-application events are followed from the show on.
    /// </summary>
    public class GoogleMobileAdsAdsInterstitial : GoogleMobileAdsAd, IInterstitial
    {
        private readonly InterstitialAd interstitialAd;
        private readonly ISubject<Unit> close = new Subject<Unit>();
        private readonly ISubject<Unit> click = new Subject<Unit>();
        private readonly ISubject<string> failToShow = new Subject<string>();

        public GoogleMobileAdsAdsInterstitial(InterstitialAd interstitialAd)
        {
            this.interstitialAd = interstitialAd;
        }

        public override IObservable<Unit> OnClose { get { return close; } }
        public override IObservable<Unit> OnClick { get { return click; } }
        public override IObservable<string> OnFailToShow { get { return failToShow; } }

        protected override void ShowHandler()
        {
            interstitialAd.OnAdLeavingApplication += (_, __) => click.OnNext(Unit.Default);
            interstitialAd.OnAdClosed += (_, __) =>
            {
                close.OnNext(Unit.Default);
                // Completing ends the close stream, so subscribers see the ad's end as well as the
                // close itself.
                close.OnCompleted();
            };
            interstitialAd.Show();
            // Set right after asking the SDK to show, not on close, so IsExpired is true even
            // while the ad is still on screen.
            expired = true;
        }
    }
}
