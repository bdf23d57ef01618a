/*
 * Runs a store purchase through the shop service and reports it as a BuyProductResult. Execute
 * registers success and error callbacks tied to a fresh subject, then starts the purchase and
 * hands the subject back. On success it builds completed-purchase analytics, logs one unit of
 * revenue at the reference price and emits SUCCESS. On error it emits CANCELLED or FAIL, with
 * failure analytics only when the product is known.
 */
using System;
using UniRx;
using UnityEngine.Purchasing;
using Garvotor.Analytics.Data;
using Garvotor.Sylania.Shop.Core.Domain;
using Garvotor.Sylania.Shop.Domain;
using Functional.Maybe;
using Garvotor.Sylania.Shop.Services;

namespace Garvotor.Sylania.Shop.Core.Actions
{
    public class UnityBuyProduct : BuyProduct
    {
        private readonly ShopService shopService;
        private readonly ShopMetrics metrics;

        public UnityBuyProduct(ShopService shopService, ShopMetrics metrics)
        {
            this.shopService = shopService;
            this.metrics = metrics;
        }

        public IObservable<BuyProductResult> Execute(string productId)
        {
            var subject = new Subject<BuyProductResult>();

            // Both callbacks are set before InitiatePurchase, so the outcome of this purchase is
            // routed to this call's subject.
            shopService.SetPurchaseProcessedCallback(SuccessCallback(subject));
            shopService.SetPurchaseErrorCallback(ErrorCallback(subject));
            shopService.InitiatePurchase(productId);
            return subject;
        }

        private Action<ProductDetails> SuccessCallback(IObserver<BuyProductResult> emitter)
        {
            return product =>
                {
                var analytics = GetPurchaseAnalytics(product, true);
                var result = CreateResult(BuyProductStatus.SUCCESS, analytics);
                LogRevenueEvent(product);
                EmitPurchaseStatus(result, emitter);
            };
        }

        private Action<Maybe<ProductDetails>, string> ErrorCallback(IObserver<BuyProductResult> emitter)
        {
            return (product, message) =>
            {
                // Stays an empty Properties when the store reports no product. Only a present
                // product fills in failure analytics, with the message as the reason.
                var analytics = new Properties();
                product.Do(p => analytics = GetPurchaseAnalytics(p, false, message));
                var buyProductStatus = GetProductStatus(message);
                var result = CreateResult(buyProductStatus, analytics);
                EmitPurchaseStatus(result, emitter);
            };
        }

        private static BuyProductResult CreateResult(BuyProductStatus buyProductStatus, Properties analytics)
        {
            return new BuyProductResult(buyProductStatus, analytics);
        }

        private Properties GetPurchaseAnalytics(ProductDetails product, bool completed, string failureReason = "")
        {
            return metrics.GetPurchaseAnalytics(product.Id, product.IsFeatured, completed, failureReason);
        }

        private static BuyProductStatus GetProductStatus(string message)
        {
            if (UserCanceledPurchase(message))
                return BuyProductStatus.CANCELLED;
            return BuyProductStatus.FAIL;
        }

        private static bool UserCanceledPurchase(string message)
        {
            // Enum ToString gives the member name, so only the exact message "UserCancelled" maps
            // to CANCELLED. Any other text, such as "PaymentDeclined", yields FAIL.
            var purchaseFailureReason = PurchaseFailureReason.UserCancelled;
            return purchaseFailureReason.ToString().Equals(message);
        }

        private void LogRevenueEvent(ProductDetails product)
        {
            // Quantity is fixed at 1 per purchase, priced with the product's reference price
            // rather than a localized store price.
            metrics.LogRevenueEvent(product.StoreIdentifier, 1, product.ReferencePrice);
        }

        private static void EmitPurchaseStatus(BuyProductResult buyProductResult,
            IObserver<BuyProductResult> emitter)
        {
            emitter.OnNext(buyProductResult);
        }
    }
}
