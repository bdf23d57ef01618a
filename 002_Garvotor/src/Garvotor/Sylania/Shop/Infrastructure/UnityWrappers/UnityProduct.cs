/*
 * Wraps a Unity IAP Product to expose its receipt, id and whether its type is Subscription;
 * virtual methods and a protected parameterless constructor let subclasses stand in for it.
 */
using UnityEngine.Purchasing;

namespace Garvotor.Sylania.Shop.Infrastructure.UnityWrappers
{
    public class UnityProduct
    {
        public readonly Product Product;

        protected UnityProduct()
        {
        }

        public UnityProduct(Product product)
        {
            Product = product;
        }

        public virtual string GetReceipt()
        {
            return Product.receipt;
        }

        public virtual string GetId()
        {
            return Product.definition.id;
        }

        public virtual bool IsSubscription()
        {
            return Product.definition.type == ProductType.Subscription;
        }
    }
}
