/*
 * Wraps a loaded BannerView as an IBanner whose click and close subjects are fed by the SDK's
 * leaving-application and closed events from construction on, so they fire on every show, not only
 * the first. Show and Hide only forward to the view, and the banner never sets expired itself, so
 * IsExpired stays false until Dispose.
 */
using Garvotor.Ads.Formats;
using GoogleMobileAds.Api;
using UniRx;

namespace Garvotor.Ads.GoogleMobileAds
{
    /// <summary>
    /// A loaded BannerView: shown and hidden as often as asked; disposing destroys it.
    /// </summary>
    public class GoogleMobileAdsAdsBanner : GoogleMobileAdsAd, IBanner
    {
        private readonly BannerView bannerView;
        private readonly ISubject<Unit> close = new Subject<Unit>();
        private readonly ISubject<Unit> click = new Subject<Unit>();
        private readonly ISubject<string> failToShow = new Subject<string>();

        public GoogleMobileAdsAdsBanner(BannerView bannerView)
        {
            this.bannerView = bannerView;
            // Attached once here, unlike the interstitial, because the same view may be shown many
            // times.
            bannerView.OnAdLeavingApplication += (_, __) => click.OnNext(Unit.Default);
            bannerView.OnAdClosed += (_, __) => close.OnNext(Unit.Default);
        }

        public override IObservable<Unit> OnClose { get { return close; } }
        public override IObservable<Unit> OnClick { get { return click; } }
        public override IObservable<string> OnFailToShow { get { return failToShow; } }

        protected override void ShowHandler()
        {
            bannerView.Show();
        }

        public void Hide()
        {
            bannerView.Hide();
        }

        public override void Dispose()
        {
            // The view is destroyed first, then the base marks the ad expired.
            bannerView.Destroy();
            base.Dispose();
        }
    }
}
