namespace GoogleMobileAds.Api
{
    /// <summary>Enumerates genders that may be used with AdMob.</summary>
    public enum Gender
    {
        /// <summary>
        /// Unknown is first, so an unset gender defaults to Unknown.
        /// </summary>
        Unknown,
        Male,
        Female,
    }
}
