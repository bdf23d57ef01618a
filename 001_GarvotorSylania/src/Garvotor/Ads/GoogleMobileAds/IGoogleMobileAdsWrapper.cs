using System;
using Garvotor.Ads.Formats;
using Garvotor.Ads.Providers;
using GoogleMobileAds.Api;

namespace Garvotor.Ads.GoogleMobileAds
{
    /// <summary>
    /// The Google Mobile Ads SDK as the provider uses it: start-up, and loads that answer with the
    /// loaded ad or the error message.
    /// </summary>
    public interface IGoogleMobileAdsWrapper
    {
        void Initialize(string appId);
        void LoadInterstitial(string adUnitId, Action<IInterstitial> Success, Action<string> Fail);
        void LoadRewardedVideo(string adUnitId, Action<IRewardedVideo> Success, Action<string> Fail);
        void LoadBanner(string adunitid, AdSize size, AdPosition position, CustomBannerPosition customBannerPosition, Action<IBanner> Success, Action<string> Fail);
    }
}
