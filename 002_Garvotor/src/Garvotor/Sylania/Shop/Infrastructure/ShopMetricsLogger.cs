/*
 * Implements ShopMetrics by turning shop activity into named analytics events sent through
 * EventLogger, and passes revenue on to RevenueEventLogger. Purchase events are named after the
 * product skin's metrics name and carry the product id, completion flag, featured flag and
 * referral. Deal trades, promo views, navigation and pricing errors each use their own fixed event
 * name. GetPurchaseAnalytics builds the purchase properties without a referral, so the
 * three-argument ShopPurchaseProduct can add the referral when it logs.
 */
using Garvotor.Analytics.Data;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Domain;
using Garvotor.Sylania.Shop.Core;
using Garvotor.Sylania.Shop.Core.Domain;
using Garvotor.Sylania.Shop.Deals.Domain;
using Garvotor.Sylania.Shop.Domain;
using Garvotor.Sylania.Shop.Presentation;

namespace Garvotor.Sylania.Shop.Infrastructure
{
    public class ShopMetricsLogger : ShopMetrics
    {

        private readonly EventLogger eventLogger;
        private readonly RevenueEventLogger revenueEventLogger;
        private static readonly string PURCHASE_COMPLETED = "purchase_completed";
        private static readonly string IS_FEATURED = "is_featured";
        private static readonly string PRODUCT_ID = "product_id";
        private static readonly string REFERRAL = "referral";
        private static readonly string FAILURE_REASON = "failure_reason";

        public ShopMetricsLogger(EventLogger eventLogger, RevenueEventLogger revenueEventLogger)
        {
            this.eventLogger = eventLogger;
            this.revenueEventLogger = revenueEventLogger;
        }

        /// <summary>
        /// The failure reason is logged only for failed purchases. With the default argument, a
        /// failure without a reason logs an empty string. Extra properties are merged in after the
        /// standard ones.
        /// </summary>
        public virtual void ShopPurchaseProduct(
            string productId,
            ProductSkin productSkin,
            bool featuredProduct,
            ShopLocation referral,
            bool purchaseCompleted,
            string purchaseFailureReason = "",
            Properties extraLogProperties = null
        ) {
            var extraParameters = new Properties
            {
                { PRODUCT_ID, productId },
                { PURCHASE_COMPLETED, purchaseCompleted },
                { IS_FEATURED, featuredProduct },
                { REFERRAL, referral.GetMetricsName() }
            };

            if ( !purchaseCompleted ) {
                extraParameters.Add(FAILURE_REASON, purchaseFailureReason);
            }

            if ( extraLogProperties != null ) {
                extraParameters = extraParameters.Merge(extraLogProperties);
            }

            eventLogger.LogEvent(
                productSkin.GetMetricsName(),
                extraParameters
            );

        }

        /// <summary>
        /// Unlike ShopPurchaseProduct, a null failure reason is left out rather than logged. No
        /// referral is added; the three-argument overload merges one in.
        /// </summary>
        public Properties GetPurchaseAnalytics(string productId, bool isFeatured, bool completed, string failureReason)
        {
            var logProperties = new Properties
            {
                {PRODUCT_ID, productId},
                {PURCHASE_COMPLETED, completed},
                {IS_FEATURED, isFeatured}
            };

            if (!completed && failureReason != null)
            {
                logProperties.Add(FAILURE_REASON, failureReason);
            }

            return logProperties;
        }

        /// <summary>
        /// Free deals log a price of 0 and never touch GetCost. Time-limited rewards log a
        /// limited-product name and their minutes, while other rewards log their amount.
        /// </summary>
        public void DealTraded(Deal deal)
        {
            DealReward reward = deal.GetReward();

            var properties = new Properties
            {
                { "product", deal.GetReward().GetCurrency().GetMetricsName() },
                { "price", deal.ItsFree() ? 0 : deal.GetCost().GetAmount() }
            };

            if (reward.DurableOverTime())
            {
                properties.Add("limited_product", GetLimitedProduct(reward));
                properties.Add("duration_in_minutes", reward.GetDurationInMinutes());
            }
            else
            {
                properties.Add("amount", reward.GetAmount());
            }

            eventLogger.LogEvent("mon_trade_product", properties);
        }

        /// <summary>
        /// Builds the name from the currency's metrics name and the duration in minutes. A
        /// 900-second reward in a currency named c gives "c_15_min".
        /// </summary>
        private static string GetLimitedProduct(DealReward reward)
        {
            var rewardDuration = reward.GetDurationInSeconds();
            string currency    = reward.GetCurrency().GetMetricsName();

            string limitedProduct = $"{currency}_{rewardDuration / 60}_min";
            return limitedProduct;
        }

        public void ShopPurchaseProduct(ShopLocation referral, ProductSkin productSkin, Properties purchaseAnalytics)
        {
            eventLogger.LogEvent(productSkin.GetMetricsName(),
                new Properties { { REFERRAL, referral.GetMetricsName() } }.Merge(purchaseAnalytics));
        }

        /// <summary>
        /// Without a product id, the event is logged with null properties rather than an empty bag.
        /// </summary>
        public void OnNavPurchaseCompleted(string productId = null)
        {
            eventLogger.LogEvent("nav_purchase_completed", productId == null ? null : new Properties { { PRODUCT_ID, productId } });
        }

        public void LogPromoShowed(ConsumableDetails promo)
        {
            eventLogger.LogEvent("nav_view_promo", new Properties { { PRODUCT_ID, promo.Id } });
        }

        public void ShowHeadStarterPackPromoPopup()
        {
            eventLogger.LogEvent("nav_view_head_start_pack");
        }

        public void ErrorWhenCalculationOriginalPrice(PackPromo packPromo)
        {
            eventLogger.LogEvent("error_promo_original_price", new Properties { { PRODUCT_ID, packPromo.PromoId } });
        }

        /// <summary>
        /// Revenue goes only to the revenue logger; no EventLogger event is sent here.
        /// </summary>
        public virtual void LogRevenueEvent(string productId, int quantity, double price)
        {
            revenueEventLogger.TagRevenueEvent(productId, quantity, price);
        }
    }
}
