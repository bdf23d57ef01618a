/*
 * Editor ads provider that copies only ID and SupportedMediators from the provider it wraps. It
 * hands back editor ad objects as single-value observables. Initialize ignores appId. Each request
 * builds a new ad from the provider ID and the placement's AdUnitId.
 */
using System.Collections.Generic;
using Garvotor.Ads.Formats;
using Garvotor.Ads.Framework;
using Garvotor.Ads.Providers;
using Garvotor.Ads.UnityEditorAds.Ads;
using UniRx;

namespace Garvotor.Ads.UnityEditorAds
{
    public class UnityEditorAdsProvider : IAdsProvider
    {
        public UnityEditorAdsProvider(IAdsProvider provider)
        {
            ID = provider.ID;
            SupportedMediators = provider.SupportedMediators;
        }

        public bool Initialized { get; private set; }

        public string ID { get; private set; }

        public IEnumerable<string> SupportedMediators { get; private set; }

        public IObservable<IAdsProvider> Initialize(string appId)
        {
            // Do runs on emission, so Initialized becomes true only once the returned observable
            // is subscribed.
            return Observable.Return(this as IAdsProvider).Do(_ =>
            {
                Initialized = true;
            });
        }

        public IObservable<IRewardedVideo> RequestRewardedVideo(Placement placement)
        {
            // The ad is constructed when this method is called, not when the observable is
            // subscribed, because Return takes a ready value.
            return Observable.Return(new UnityEditorRewardedVideo(ID, placement.AdUnitId) as IRewardedVideo);
        }

        public IObservable<IInterstitial> RequestInterstitial(Placement placement)
        {
            return Observable.Return(new UnityEditorInterstitial(ID, placement.AdUnitId) as IInterstitial);
        }

        public IObservable<IBanner> RequestBanner(Placement placement)
        {
            // The placement's BannerPosition is passed through; the banner maps anything but Top
            // to Bottom.
            return Observable.Return(new UnityEditorBanner(ID, placement.AdUnitId, placement.BannerPosition) as IBanner);
        }
    }
}
