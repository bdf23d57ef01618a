/*
 * Bundle list contract that is set up with a Translator, reset and shown. It displays bundles in
 * three styles and raises OnPurchase with a string.
 */
using System;
using System.Collections.Generic;
using Garvotor.Sylania.Shop.Domain;
using Garvotor.Translation;
using Functional.Maybe;

namespace Garvotor.Sylania.Shop.Presentation
{
    public interface ShopBundleProductsWidget
    {
        event Action<string> OnPurchase;
        void Show();
        void Reset();
        void SetUp(Translator translator);
        /// <summary>
        /// The three display calls share one signature, and the Maybe&lt;Offer&gt; may be empty.
        /// </summary>
        void DisplayStandardBundle(string productId, string productName, string price, List<ProductItem> productItems, Maybe<Offer> maybeOffer);
        void DisplaySpecialBundle(string productId, string productName, string price, List<ProductItem> productItems, Maybe<Offer> maybeOffer);
        void DisplayVipBundle(string productId, string productName, string price, List<ProductItem> productItems, Maybe<Offer> maybeOffer);
    }
}
