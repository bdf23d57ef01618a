namespace Garvotor.Sylania.Ads.Core.Services
{
    /// <summary>
    /// The interstitial service under the ads module's name; its members are those of
    /// Shared.UnityDelivery.Ads.InterstitialService, so one implementation serves the callers
    /// of both namespaces.
    /// </summary>
    public interface InterstitialService : Shared.UnityDelivery.Ads.InterstitialService
    {
    }
}
