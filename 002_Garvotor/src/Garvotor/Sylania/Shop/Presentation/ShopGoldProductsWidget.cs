/*
 * Gold product list contract that resets and displays standard or VIP products with an optional
 * offer, raising OnPurchase with a string.
 */
using System;
using Garvotor.Sylania.Shop.Domain;
using Functional.Maybe;

namespace Garvotor.Sylania.Shop.Presentation
{
    public interface ShopGoldProductsWidget
    {
        event Action<string> OnPurchase;
        void Reset();
        /// <summary>
        /// Gold products take one ProductItem, unlike bundles, which take a list.
        /// </summary>
        void DisplayStandardProduct(string productId, string price, ProductItem productItem, Maybe<Offer> maybeOffer);
        void DisplayVipProduct(string productId, string price, ProductItem productItem, Maybe<Offer> maybeOffer);
    }
}
