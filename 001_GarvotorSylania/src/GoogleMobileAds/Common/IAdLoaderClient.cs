using GoogleMobileAds.Api;
using System;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// LoadAd returns void and results arrive only through the two events, so subscribe before
    /// calling it.
    /// </summary>
    public interface IAdLoaderClient
    {
        // Raised when an ad fails to load.
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        // Raised when a native ad has finished loading a custom native template ad.
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        // Calls the 3rd party ad network's ad loader to load an ad.
        void LoadAd(AdRequest request);
    }
}
