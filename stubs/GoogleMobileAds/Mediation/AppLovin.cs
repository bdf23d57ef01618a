// Stands in for the Google Mobile Ads AppLovin mediation adapter (GoogleMobileAds.Api.Mediation.AppLovin):
// its start-up call. No mediation network is reached here.
namespace GoogleMobileAds.Api.Mediation.AppLovin
{
    public static class AppLovin
    {
        public static void Initialize()
        {
        }
    }
}
