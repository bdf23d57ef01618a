/*
 * Maps a purchased product to a promo product by price band. The product is looked up among the
 * shop service's configured products. The first spending range whose bounds contain its reference
 * price is found, and the configured product whose id is stored for that range is returned. The
 * Ext helpers build ranges with To and test membership with In, which includes both ends.
 */
using System.Linq;
using Garvotor.Sylania.Shop.Domain;
using Garvotor.Sylania.Shop.Services;

namespace Garvotor.Sylania.Shop.Core.Actions
{
    public class RetrievePromoAfterPurchaseProduct
    {
        private readonly ShopService shopService;
        private readonly System.Collections.Generic.Dictionary<DoubleRange, string> promosBySpendingRange;
        
        protected RetrievePromoAfterPurchaseProduct()
        {
        }

        public RetrievePromoAfterPurchaseProduct(ShopService shopService, System.Collections.Generic.Dictionary<DoubleRange, string> promosBySpendingRange)
        {
            this.shopService = shopService;
            this.promosBySpendingRange = promosBySpendingRange;
        }

        public virtual ProductDetails Execute(string productId)
        {
            ProductDetails productDetails = GetProductById(productId);
            // First throws when no range contains the price. Because both ends are inclusive, with
            // ranges 0–10 and 10–20 a price of 10 matches both, and whichever key enumerates first
            // wins.
            DoubleRange doubleRange = FindRangeByLastSpending(promosBySpendingRange, productDetails.ReferencePrice);
            // DoubleRange keeps reference equality, and indexing works here because the key is the
            // very instance returned from Keys.
            string promoId = promosBySpendingRange[doubleRange];
            return GetProductById(promoId);
        }

        private static DoubleRange FindRangeByLastSpending(System.Collections.Generic.Dictionary<DoubleRange, string> promosBySpendingRange, double lastPurchase)
        {
            return promosBySpendingRange.Keys.First(range => lastPurchase.In(range));
        }

        private ProductDetails GetProductById(string productId)
        {
            // First throws InvalidOperationException when no configured product has this id, which
            // also covers a promo id absent from the catalogue.
            return shopService.GetConfiguredProducts().First(product => product.Id == productId);
        }
    }

    public class DoubleRange
    {
        public double Lower { get; set; }
        public double Upper { get; set; }
    }

    public static class Ext 
    {
        public static DoubleRange To(this double lower, double upper)
        {
            return new DoubleRange
            {
                Lower = lower,
                Upper = upper
            };
        }

        public static bool In(this double n, DoubleRange r) 
        {
            return n >= r.Lower && n <= r.Upper;
        }
    }
}
