using System;
using Garvotor.Ads.Formats;

namespace Garvotor.Ads.IronSource
{
    /// <summary>
    /// The ironSource SDK as the provider and its ads use it: loading and showing by placement, and
    /// the click, close and reward callbacks of the ad on screen.
    /// </summary>
    public interface IIronSourceWrapper
    {
        event Action OnInterstitialAdClickedEvent;
        event Action OnInterstitialAdClosedEvent;
        event Action<IronSourcePlacement> OnRewardedVideoAdClickedEvent;
        event Action OnRewardedVideoAdClosedEvent;
        event Action<IronSourcePlacement> OnRewardedVideoAdRewardedEvent;

        void Init(string appId);
        void LoadInterstitial(string placementName, Action<IInterstitial> success, Action<IronSourceError> fail);
        void LoadRewardedVideo(string placementName, Action<IRewardedVideo> success, Action<IronSourceError> fail);
        void ShowInterstitial(string placementName, Action started, Action<IronSourceError> fail);
        void ShowRewardedVideo(string placementName, Action started, Action<IronSourceError> fail);
    }
}
