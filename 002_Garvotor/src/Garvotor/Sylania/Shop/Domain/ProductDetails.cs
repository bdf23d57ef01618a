/*
 * Holds the base data of a store product, shared by ConsumableDetails and SubscriptionDetails:
 * ids, reference price, skin, items, an optional offer and whether it can be bought. The Is...
 * flags are derived from the skin, the offer and the exact runtime type. LocalizedPrice stays null
 * until SetLocalizedPrize is called.
 */
using Functional.Maybe;
using System.Collections.Generic;

namespace Garvotor.Sylania.Shop.Domain
{
    public abstract class ProductDetails
    {
        public ProductDetails(string id, string storeIdentifier, double referencePrice, ProductSkin theSkin, List<ProductItem> items, Maybe<Offer> theOffer, bool purchasable)
        {
            Id = id;
            StoreIdentifier = storeIdentifier;
            ReferencePrice = referencePrice;
            Skin = theSkin;
            Items = items;
            Offer = theOffer;
            Purchasable = purchasable;
        }

        public string Id { get; protected set; }

        public string StoreIdentifier { get; protected set; }

        public double ReferencePrice { get; protected set; }

        public List<ProductItem> Items { get; protected set; }

        public string LocalizedPrice { get; private set; }

        public Maybe<Offer> Offer { get; protected set; }

        public bool Purchasable { get; protected set; }

        public ProductSkin Skin { get; protected set; }

        public bool IsSpecialBundle { get { return Skin == ProductSkin.SpecialBundle; } }

        public bool IsStandardBundle { get { return Skin == ProductSkin.StandardBundle; } }

        public bool IsVipBundle { get { return Skin == ProductSkin.VipBundle; } }

        public bool IsStandardProduct { get { return Skin == ProductSkin.StandardProduct;} }

        public bool IsVipProduct { get { return Skin == ProductSkin.VipProduct; } }

        public bool IsVipPassSubscription { get { return Skin == ProductSkin.VipPassSubscription; } }

        /// <summary>
        /// Any present offer marks the product as featured, and UnityBuyProduct passes this flag
        /// into the purchase analytics.
        /// </summary>
        public bool IsFeatured { get { return Offer.HasValue; } }

        /// <summary>
        /// Uses an exact type comparison, so a subclass of ConsumableDetails or SubscriptionDetails
        /// would report false for both flags.
        /// </summary>
        public bool IsConsumable { get { return GetType() == typeof(ConsumableDetails); } }

        public bool IsSubscription { get { return GetType() == typeof(SubscriptionDetails); } }

        /// <summary>
        /// The only way to set LocalizedPrice, since its setter is private.
        /// </summary>
        public virtual void SetLocalizedPrize(string price)
        {
            this.LocalizedPrice = price;
        }
    }
}
