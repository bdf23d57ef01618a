/*
 * Declares the shop widget that a view builds through GenerateShop. SetUp takes a Translator, and
 * one Display method exists per product kind. Callers listen to OnPurchase, which carries a
 * product id string, and to OnShowMore. Prices arrive as preformatted strings. Each optional Offer
 * is passed as Maybe, so a product may have none. VIP pass options take a SubscriptionDuration and
 * a trial flag instead.
 */
using System;
using Garvotor.Sylania.Shop.Domain;
using Garvotor.Translation;
using Functional.Maybe;
using System.Collections.Generic;

namespace Garvotor.Sylania.Shop.Presentation
{
    public interface ShopWidget
    {
        event Action<string> OnPurchase;

        event Action OnShowMore;

        void Show();

        void Hide();

        void Reset();

        void SetUp(Translator translator);

        void DisplayStandardBundle(string productId, string productName, string price, List<ProductItem> productItems, Maybe<Offer> maybeOffer);

        void DisplaySpecialBundle(string productId, string productName, string price, List<ProductItem> productItems, Maybe<Offer> maybeOffer);

        void DisplayStandardProduct(string productId, string price, ProductItem productItem, Maybe<Offer> maybeOffer);

        void DisplayVipPassProductOption(string productId, string productLocalizedPrice, SubscriptionDuration duration, bool trialPeriodAvailable);

        void DisplayVipBundle(string productId, string productName, string price, List<ProductItem> productItems, Maybe<Offer> maybeOffer);
        void DisplayVipProduct(string productId, string price, ProductItem productItem, Maybe<Offer> maybeOffer);
    }
}
