namespace Garvotor.Sylania.Ads.Core.Services
{
    /// <summary>
    /// The rewarded video service under the ads module's name; its members are those of
    /// Shared.UnityDelivery.Ads.RewardedVideoService, so one implementation serves the callers
    /// of both namespaces.
    /// </summary>
    public interface RewardedVideoService : Shared.UnityDelivery.Ads.RewardedVideoService
    {
    }
}
