/*
 * Wraps Unity IAP purchase event arguments; each GetPurchasedProduct call returns a new
 * UnityProduct around the purchased product.
 */
using UnityEngine.Purchasing;

namespace Garvotor.Sylania.Shop.Infrastructure.UnityWrappers
{
    public class UnityPurchaseEventArgs
    {
        private readonly PurchaseEventArgs eventArgs;

        protected UnityPurchaseEventArgs()
        {
        }

        public UnityPurchaseEventArgs(PurchaseEventArgs eventArgs)
        {
            this.eventArgs = eventArgs;
        }

        public virtual UnityProduct GetPurchasedProduct()
        {
            return new UnityProduct(eventArgs.purchasedProduct);
        }
    }
}
