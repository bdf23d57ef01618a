using Garvotor.Ads.Formats;
using Garvotor.Ads.UnityEditorAds.Abstractions;
using Garvotor.Ads.UnityEditorAds.Views;
using UniRx;
using Unit = UniRx.Unit;
using Object = UnityEngine.Object;

namespace Garvotor.Ads.UnityEditorAds.Ads
{
    public class UnityEditorInterstitial : UnityEditorAd<UnityEditorInterstitialView>, IInterstitial
    {
        public UnityEditorInterstitial(string providerId, string adUnitId) : base(providerId, adUnitId)
        {
        }

        protected override string ResourcePath => "Garvotor/Platform/Ads/UnityEditorInterstitial";

        protected override void ConfigureAdView(UnityEditorInterstitialView view)
        {
            view.AddClickButtonHandler(() =>
            {
                onLeavingApplicationEmmiter.OnNext(Unit.Default);
            });
            view.AddCloseButtonHandler(() =>
            {
                onCloseEmmiter.OnNext(Unit.Default);
            });
            // A second close handler disposes the ad, which destroys the view through
            // DisposeHandler.
            view.AddCloseButtonHandler(Dispose);
            
            view.SetAdUnitId(adUnitId);
            view.SetProviderId(providerId);
        }

        protected override void DisposeHandler()
        {
            if (view != null)
            {
                // Destroys the GameObject directly instead of calling a view method.
                Object.Destroy(view.gameObject);
            }
        }
    }
}
