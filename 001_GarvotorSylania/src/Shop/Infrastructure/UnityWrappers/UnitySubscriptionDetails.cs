/*
 * Reports a subscription product's state by building a SubscriptionManager from the wrapped
 * product on every query. Each query returns false when the product has no receipt. Otherwise it
 * compares the library's Result with Result.True, so both False and Unsupported come out as false.
 */
using UnityEngine;
using UnityEngine.Purchasing;

namespace Garvotor.Sylania.Shop.Infrastructure.UnityWrappers
{
    public class UnitySubscriptionDetails
    {
        private readonly UnityProduct product;

        /// <summary>
        /// Leaves product unset, so this constructor is only usable by subclasses that override
        /// every virtual member.
        /// </summary>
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
            {
                return false;
            }

            Debug.Log(product.GetReceipt());

            // Null is passed as the second argument, so no intro-price data is supplied. A fresh
            // manager is built per query instead of being cached.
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
            {
                return false;
            }
            
            Debug.Log(product.GetReceipt());
            
            var subscriptionManager = new SubscriptionManager(product.Product, null);
            var info = subscriptionManager.getSubscriptionInfo();
            return info.isExpired() == Result.True;
        }
        
        public virtual bool IsCancelled()
        {
            if (product.GetReceipt() == null)
            {
                return false;
            }
            
            Debug.Log(product.GetReceipt());
            
            var subscriptionManager = new SubscriptionManager(product.Product, null);
            var info = subscriptionManager.getSubscriptionInfo();
            return info.isCancelled() == Result.True;
        }
    }
}
