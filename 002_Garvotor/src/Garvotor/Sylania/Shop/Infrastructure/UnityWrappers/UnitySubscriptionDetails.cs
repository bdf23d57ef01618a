/*
 * Reads a subscription product's receipt state through Unity IAP's SubscriptionManager.
 * IsSubscribed, IsExpired and IsCancelled each return false when the product has no receipt.
 * Otherwise each builds a new manager, parses the subscription info and returns true only for
 * Result.True, so both False and Unsupported read as false.
 */
using UnityEngine;
using UnityEngine.Purchasing;

namespace Garvotor.Sylania.Shop.Infrastructure.UnityWrappers
{
    public class UnitySubscriptionDetails
    {
        private readonly UnityProduct product = null;

        protected UnitySubscriptionDetails()
        {
        }

        public UnitySubscriptionDetails(UnityProduct theProduct)
        {
            product = theProduct;
        }

        public virtual bool IsSubscribed()
        {
            if (product.GetReceipt() == null)
                return false;
            // Passes no introductory-price data, so the manager works from the product and its
            // receipt alone.
            var subscriptionManager = new SubscriptionManager(product.Product, null);
            var info = subscriptionManager.getSubscriptionInfo();
            return info.isSubscribed() == Result.True;
        }

        public virtual UnityProduct Product()
        {
            return product;
        }

        public virtual bool IsExpired()
        {
            if (product.GetReceipt() == null)
                return false;
            var subscriptionManager = new SubscriptionManager(product.Product, null);
            var info = subscriptionManager.getSubscriptionInfo();
            return info.isExpired() == Result.True;
        }

        public virtual bool IsCancelled()
        {
            if (product.GetReceipt() == null)
                return false;
            var subscriptionManager = new SubscriptionManager(product.Product, null);
            var info = subscriptionManager.getSubscriptionInfo();
            return info.isCancelled() == Result.True;
        }
    }
}
