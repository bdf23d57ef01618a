/*
 * A consumable store product: the shared product data from ProductDetails plus an optional display
 * name, which stays null when none is given.
 */
using Functional.Maybe;
using System.Collections.Generic;

namespace Garvotor.Sylania.Shop.Domain
{
    public class ConsumableDetails : ProductDetails
    {
        public string Name { get; private set; }

        public ConsumableDetails(string id, string storeIdentifier, double referencePrice, ProductSkin theSkin,
            List<ProductItem> items, Maybe<Offer> theOffer, bool purchasable, string name = null)
            : base(id, storeIdentifier, referencePrice, theSkin, items, theOffer, purchasable)
        {
            Name = name;
        }
    }
}
