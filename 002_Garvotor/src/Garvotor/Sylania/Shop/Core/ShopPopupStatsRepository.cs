/*
 * Tracks promo purchases and shop popup views: it stores or queries the purchase, and increments,
 * resets and reads the view count.
 */
namespace Garvotor.Sylania.Shop.Core
{
    public interface ShopPopupStatsRepository
    {
        void StorePurchasePromo();
        bool HasPurchasedPromo();
        void IncrementShopPopupViews();
        void ResetViewsCounter();
        int GetNumberOfViewsSinceLastPromoPurchase();
    }
}
