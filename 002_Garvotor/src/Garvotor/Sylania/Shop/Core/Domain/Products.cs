/*
 * Bundles the store product list with the current deals so both can be passed around as one value.
 */
using Garvotor.Sylania.Shop.Domain;
using Garvotor.Sylania.Shop.Deals;
using System.Collections.Generic;

namespace Garvotor.Sylania.Shop.Core.Domain
{
    public class Products
    {
        public Products(List<ProductDetails> productDetails, Deals.Deals deals)
        {
            ProductDetails = productDetails;
            Deals = deals;
        }

        public List<ProductDetails> ProductDetails { get; private set; }
        public Deals.Deals Deals { get; private set; }
    }
}
