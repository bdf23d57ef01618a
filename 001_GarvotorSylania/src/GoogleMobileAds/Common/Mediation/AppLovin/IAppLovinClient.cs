namespace GoogleMobileAds.Common.Mediation.AppLovin
{
    /// <summary>
    /// Initialize must be called before the ad SDK starts; the consent and age flags are plain
    /// booleans.
    /// </summary>
    public interface IAppLovinClient
    {
        // Enables SDK integration helper. Must be called before SDK initialization.
        void Initialize();
        
        // Sets if the user has given consent for things like advertising ID for GDPs and CCPA.
        void SetHasUserConsent(bool hasUserConsent);

        // Sets if the user is of a age where it is restricted due to things like GDPs.
        void SetIsAgeRestrictedUser(bool isAgeRestrictedUser);

    }
}
