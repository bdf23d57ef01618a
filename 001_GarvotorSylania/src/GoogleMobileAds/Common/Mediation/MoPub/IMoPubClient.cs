namespace GoogleMobileAds.Common.Mediation.MoPub
{
    /// <summary>
    /// Initialize takes the ad unit ID, and IsInitialized reports whether setup has completed.
    /// </summary>
    public interface IMoPubClient
    {
        // Prepares the SDK for the initialization process.
        void Initialize(string moPubAdUnitID);

        // Returns the initialization status of the SDK
        bool IsInitialized();
    }
}
