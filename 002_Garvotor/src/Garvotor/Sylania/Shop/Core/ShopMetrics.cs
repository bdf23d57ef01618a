using Garvotor.Analytics.Data;
using Garvotor.Sylania.Shop.Deals.Domain;
using Garvotor.Sylania.Shop.Domain;
using Garvotor.Sylania.Shop.Presentation;

namespace Garvotor.Sylania.Shop.Core
{
    /// <summary>
    /// Shop analytics.
    /// </summary>
    public interface ShopMetrics
    {
        /// <summary>
        /// The failure reason defaults to an empty string and the extra properties to null; pass
        /// them only for failed purchases or extra data.
        /// </summary>
        void ShopPurchaseProduct(string productId, ProductSkin productSkin, bool featuredProduct, ShopLocation referral, bool purchaseCompleted, string purchaseFailureReason = "", Properties extraLogProperties = null);
        void LogRevenueEvent(string productId, int quantity, double price);
        /// <summary>
        /// Builds the purchase properties without logging them.
        /// </summary>
        Properties GetPurchaseAnalytics(string productId, bool isFeatured, bool completed, string failureReason);
        /// <summary>
        /// Logs that a deal was traded.
        /// </summary>
        void DealTraded(Deal deal);
        /// <summary>
        /// A purchase's event with the analytics its buy action made (BuyProductResult.GetAnalytics).
        /// </summary>
        void ShopPurchaseProduct(ShopLocation referral, ProductSkin productSkin, Properties purchaseAnalytics);
        /// <summary>
        /// Logs that a purchase's result is shown, with the product when the caller names it.
        /// </summary>
        void OnNavPurchaseCompleted(string productId = null);
        void LogPromoShowed(ConsumableDetails promo);
        void ShowHeadStarterPackPromoPopup();
        void ErrorWhenCalculationOriginalPrice(PackPromo packPromo);
    }
}
