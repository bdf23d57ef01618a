namespace GoogleMobileAds.Common
{
    /// <summary>
    /// This is the platform bridge for SDK setup and ad audio. Volume is a multiplier, so 0.5 plays
    /// ads at half volume, and muting is set separately.
    /// </summary>
    public interface IMobileAdsClient
    {
        // Initialize the Google Mobile Ads SDK using the specified app ID.
        void Initialize(string appId);

        // Sets the app’s volume level, as a multiplier, for purposes such as
        // properly playing a video ad in the correct volume.
        void SetApplicationVolume(float volume);

        // Sets the mute state for this app, for purposes such as properly
        // playing a video ad in the correct volume.
        void SetApplicationMuted(bool muted);

        // Sets whether banner, interstitial, and rewarded ad presentations should pause
        // the game when your app goes into the background. It is recommended that this
        // method be used only if you have a good reason to stop ad presentations. For
        // example, you might choose to call this method to create a consistent gameplay
        // experience for real-time multiplayer games.
        void SetiOSAppPauseOnBackground(bool pause);
    }
}
