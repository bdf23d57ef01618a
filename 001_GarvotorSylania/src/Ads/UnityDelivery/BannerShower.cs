using Garvotor.Sylania.Ads.Core.Domain;
using UniRx;

namespace Garvotor.Sylania.Ads.UnityDelivery
{
    /// <summary>
    /// A screen that may host a banner: whether it wants one now, and at which placement.
    /// </summary>
    public interface BannerShower
    {
        IObservable<bool> ShouldShowBanner();
        BannerPlacementId GetPlacement();
    }
}
