/*
 * Starts Unity IAP with the given listener and the configuration already filled in the products
 * builder.
 */
using UnityEngine.Purchasing;

namespace Garvotor.Sylania.Shop.Infrastructure.UnityWrappers
{
    public class UnityPurchasingInitializer
    {
        public virtual void Initialize(IStoreListener listener, UnityProductsBuilder productsBuilder)
        {
            UnityPurchasing.Initialize(listener, productsBuilder.Builder);
        }
    }
}
