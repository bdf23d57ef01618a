/*
 * Pairs a store product with its shop details. Receipt asks the store product for its receipt on
 * every read rather than storing it.
 */
using Garvotor.Sylania.Shop.Infrastructure.UnityWrappers;

namespace Garvotor.Sylania.Shop.Domain
{
    public class Purchase
    {
        public readonly UnityProduct Product;
        public readonly ProductDetails ProductDetails;

        public Purchase(UnityProduct product, ProductDetails productDetails)
        {
            Product = product;
            ProductDetails = productDetails;
        }

        public string Receipt
        {
            get { return Product.GetReceipt(); }
        }
    }
}
