/*
 * Decides, as a UniRx stream, whether a banner should show, and reports the placement it belongs
 * to.
 */
using Garvotor.Sylania.Banners.Domain;
using UniRx;

namespace Garvotor.Sylania.Banners.UnityDelivery
{
    public interface BannerShower
    {
        IObservable<bool> ShouldShowBanner();
        BannerPlacement GetPlacement();
    }
}
