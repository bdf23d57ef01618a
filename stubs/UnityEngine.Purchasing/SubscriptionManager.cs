// Stands in for Unity IAP's SubscriptionManager (UnityEngine.Purchasing): reads a subscription's state
// from the product's receipt. Only the stand-in store's receipts are known; it writes one only for a
// payment a test accepted, and its subscriptions neither lapse nor get cancelled.
using System;

namespace UnityEngine.Purchasing
{
    public enum Result
    {
        True,
        False,
        Unsupported
    }

    public class SubscriptionInfo
    {
        private readonly Result subscribed;

        internal SubscriptionInfo(Result subscribed)
        {
            this.subscribed = subscribed;
        }

        public Result isSubscribed()
        {
            return subscribed;
        }

        public Result isExpired()
        {
            return subscribed == Result.True ? Result.False : subscribed;
        }

        public Result isCancelled()
        {
            return subscribed == Result.True ? Result.False : subscribed;
        }
    }

    public class SubscriptionManager
    {
        private readonly Product product;

        public SubscriptionManager(Product product, string introPriceJson)
        {
            this.product = product;
        }

        public SubscriptionInfo getSubscriptionInfo()
        {
            if (product.definition.type != ProductType.Subscription)
            {
                throw new InvalidOperationException(product.definition.id + " is not a subscription");
            }
            if (!product.hasReceipt)
            {
                return new SubscriptionInfo(Result.False);
            }
            var fromThisStore = product.receipt.Contains("\"Store\":\"" + StandInStore.Name + "\"");
            return new SubscriptionInfo(fromThisStore ? Result.True : Result.Unsupported);
        }
    }
}
