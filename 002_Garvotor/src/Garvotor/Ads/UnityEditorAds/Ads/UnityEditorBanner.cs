using Garvotor.Ads.Formats;
using Garvotor.Ads.Providers;
using Garvotor.Ads.UnityEditorAds.Abstractions;
using Garvotor.Ads.UnityEditorAds.Views;
using UniRx;
using Unit = UniRx.Unit;
using UnityEditorBannerViewPosition = Garvotor.Ads.UnityEditorAds.Views.UnityEditorBannerView.Position;

namespace Garvotor.Ads.UnityEditorAds.Ads
{
    public class UnityEditorBanner : UnityEditorAd<UnityEditorBannerView>, IBanner
    {
        private readonly BannerPosition position;
        
        public UnityEditorBanner(string providerId, string adUnitId, BannerPosition position) : base(providerId, adUnitId)
        {
            this.position = position;
        }

        protected override string ResourcePath => "Garvotor/Platform/Ads/UnityEditorBanner";

        protected override void ConfigureAdView(UnityEditorBannerView view)
        {
            view.AddClickButtonHandler(() =>
            {
                // Leaving is emitted before close, so subscribers see the two events in that order
                // on a single click.
                onLeavingApplicationEmmiter.OnNext(Unit.Default);
                onCloseEmmiter.OnNext(Unit.Default);
            });
            view.SetAdUnitId(adUnitId);
            view.SetProviderId(providerId);
            // Any value other than Top falls through to Bottom.
            UnityEditorBannerViewPosition viewPosition = position == BannerPosition.Top ? UnityEditorBannerViewPosition.Top : UnityEditorBannerViewPosition.Bottom;
            view.SetPosition(viewPosition);
        }

        protected override void DisposeHandler()
        {
            // The view may be null if it was never created, so Destroy is skipped in that case.
            if (view != null)
            {
                view.Destroy();
            }
        }

        protected override void AlreadyShownHandler()
        {
            view.Show();
        }
        
        public void Hide()
        {
            view.Hide();
        }

        public void Destroy()
        {
            Dispose();
        }
    }
}
