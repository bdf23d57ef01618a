using System.Collections.Generic;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Asset keys come from GetAvailableAssetNames and are passed to GetText, GetImageByteArray and
    /// PerformClick. Impressions are recorded separately from clicks.
    /// </summary>
    public interface ICustomNativeTemplateClient
    {
        // Returns the identifier for the ad format of the native ad.
        // For example, 'APPINSTALL' for app install ads.
        string GetTemplateId();

        // Returns an array of bytes for the image corresponding to the passed in key.
        byte[] GetImageByteArray(string key);

        // Returns a list of keys representing each asset in the native ad.
        // Most ad units return the image and text strings "Headline”, “CallToAction”.
        List<string> GetAvailableAssetNames();

        // Returns a string with the corresponding to the passed in key.
        string GetText(string key);

        // Notifies the adapter that a custom native ad was clicked.
        void PerformClick(string assetName);

        // Records an impression for the native ad.
        void RecordImpression();
    }
}
