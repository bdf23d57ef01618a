/*
 * Shows a promo popup and returns an observable to wait on.
 */
using UniRx;

namespace Garvotor.Sylania.Shop.Promo
{
    public interface PromoOfferModule
    {
        IObservable<Unit> ShowPromoPopup();
    }
}
