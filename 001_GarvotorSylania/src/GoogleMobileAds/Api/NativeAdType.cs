namespace GoogleMobileAds.Api
{
    using GoogleMobileAds.Common;

    /// <summary>
    /// Defines a type of native ad.
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>
        /// Native ad loaded using a custom native template.
        /// </summary>
        CustomTemplate,
    }
}
