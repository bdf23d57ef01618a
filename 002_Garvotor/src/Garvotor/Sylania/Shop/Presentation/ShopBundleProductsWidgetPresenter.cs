/*
 * Shows the shop's consumable bundles. Each presentation resets the widget, fetches local products
 * (with a starter-pack predicate in some cases), keeps the consumable purchasable ones, and
 * displays special bundles before standard and VIP bundles. A purchase clicked in the widget goes
 * to Shop, and once its result arrives the whole list is rebuilt the same way. Standard and
 * special bundles lose VIP-typed offers when VIP subscriptions are disabled, while VIP bundles
 * keep their offer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.Shared.Core.Service;
using Garvotor.Sylania.Shop.Core;
using Garvotor.Sylania.Shop.Core.Actions;
using Garvotor.Sylania.Shop.Domain;
using Garvotor.Translation;
using Functional.Maybe;
using UniRx;
using UnityEngine;

namespace Garvotor.Sylania.Shop.Presentation
{
    public class ShopBundleProductsWidgetPresenter
    {
        private readonly ShopBundleProductsWidget shopBundleProductsWidget;

        private readonly ShopFeatureChecker shopFeatureChecker;
        private ShopLocation presentedLocation;

        private readonly RetrieveLocalProducts retrieveLocalProducts;
        private readonly Shop shop;

        protected ShopBundleProductsWidgetPresenter() {}

        public ShopBundleProductsWidgetPresenter(ShopBundleProductsWidget shopBundleProductsWidget,
            Translator translator,
            ShopFeatureChecker shopFeatureChecker,
            RetrieveLocalProducts retrieveLocalProducts, Shop shop)
        {
            this.shopBundleProductsWidget = shopBundleProductsWidget;
            this.shopFeatureChecker = shopFeatureChecker;
            this.retrieveLocalProducts = retrieveLocalProducts;
            this.shop = shop;
            // The widget's purchase event is wired once here, so every buy click on this widget
            // routes to OnPurchase.
            shopBundleProductsWidget.OnPurchase += OnPurchase;
            shopBundleProductsWidget.SetUp(translator);
        }

        public virtual void Present()
        {
            PresentProducts();
        }

        protected void OnPurchase(string productId)
        {
            // The list is rebuilt on each emitted result, whatever that result says, so the widget
            // shows the products as they stand after the purchase.
            shop.PurchaseProduct(productId)
                .Subscribe(result => { PresentProducts(); });
        }

        private void PresentProducts()
        {
            // Reset runs before the asynchronous fetch so entries from an earlier presentation
            // don't sit next to the new ones.
            shopBundleProductsWidget.Reset();
            
            // With Nothing the fetch gets no predicate; when MustHideStarterPack holds, a
            // predicate matching only the product whose Id is "head_start_pack" is passed instead.
            var productPredicate = Maybe<Predicate<ProductDetails>>.Nothing;
            if (MustHideStarterPack())
            {
                productPredicate = new Predicate<ProductDetails>(prod => prod.Id == "head_start_pack").ToMaybe();
            }

            retrieveLocalProducts.Execute(productPredicate)
                .Subscribe(AddProducts);
        }

        private bool MustHideStarterPack()
        {
            // At OutOfEnergy this is always false and the feature check isn't even called;
            // elsewhere it is true when the starter pack isn't enabled for the shop popup.
            return shop.GetShopLocation() != ShopLocation.OutOfEnergy &&
                   !shopFeatureChecker.IsStarterPackAvailableInShopPopup();
        }

        private void AddProducts(List<ProductDetails> productDetails)
        {
            var productsDetails = GetConsumablesDetails(productDetails);

            // On iOS the first special bundle is displayed here and removed from the list, so
            // AddSpecialBundles shows only the rest and it isn't displayed twice: with specials A
            // and B, A is shown here and B there.
            if (ClientEnvironment.IsIos())
            {
                productsDetails = ShowFirstSpecialBundleAndRemoveItFromTheList(productsDetails);
            }

            // Special bundles reach the widget before standard and VIP bundles, so they are
            // displayed first.
            AddSpecialBundles(productsDetails);
            AddBundles(productsDetails);
        }

        private List<ConsumableDetails> ShowFirstSpecialBundleAndRemoveItFromTheList(List<ConsumableDetails> consumableDetails)
        {
            // FirstMaybe gives Nothing when there is no special bundle, and the list comes back
            // unchanged; otherwise the same list instance is modified in place.
            Maybe<ConsumableDetails> firstSpecialBundle = consumableDetails.FirstMaybe(product => product.IsSpecialBundle);
            firstSpecialBundle.Do(specialBundle =>
            {
                DisplaySpecialBundle(specialBundle);
                consumableDetails.Remove(specialBundle);
            });

            return consumableDetails;
        }

        private List<ConsumableDetails> GetConsumablesDetails(List<ProductDetails> productDetails)
        {
            // Non-consumable or unpurchasable products are dropped; the cast relies on every
            // product flagged IsConsumable being a ConsumableDetails, or it throws
            // InvalidCastException.
            return productDetails
                .Where(product => product.IsConsumable && product.Purchasable)
                .Select(product => (ConsumableDetails) product)
                .ToList();
        }

        private void AddSpecialBundles(List<ConsumableDetails> productsDetails)
        {
            var specialBundles = productsDetails.Where(product => product.IsSpecialBundle).ToList();
            if (!specialBundles.Any()) return;

            specialBundles.ForEach(DisplaySpecialBundle);
        }

        private void AddBundles(IEnumerable<ConsumableDetails> productsDetails)
        {
            // A product flagged both standard and VIP is shown once, as standard, because
            // DisplayBundle checks IsStandardBundle first.
            var bundles = productsDetails.Where(product => product.IsStandardBundle || product.IsVipBundle).ToList();
            if (!bundles.Any()) return;

            bundles.ForEach(DisplayBundle);
        }

        private void DisplayBundle(ConsumableDetails product)
        {
            if (product.IsStandardBundle)
            {
                DisplayStandardBundle(product);
            }
            else if (product.IsVipBundle)
            {
                DisplayVipBundle(product);
            }
        }

        private void DisplayStandardBundle(ConsumableDetails product)
        {
            // Offer is a Maybe, so the toggle only runs when an offer is present.
            var offer = product.Offer.Select(ToggleOfferForNonVipProductsWhenSubscribedToVip);
            shopBundleProductsWidget.DisplayStandardBundle(product.Id, product.Name, product.LocalizedPrice, product.Items.ToList(), offer);
        }

        private Offer ToggleOfferForNonVipProductsWhenSubscribedToVip(Offer offer)
        {
            // With VIP subscriptions enabled every offer passes through; otherwise VipPrice,
            // VipExtraPowerUps and VipExtraGold offers become null and other types stay.
            if (shopFeatureChecker.AreVipSubscriptionsEnabled()) return offer;

            return offer.Type == OfferType.VipPrice ||
                   offer.Type == OfferType.VipExtraPowerUps ||
                   offer.Type == OfferType.VipExtraGold ? null : offer;
        }

        private void DisplaySpecialBundle(ConsumableDetails product)
        {
            var offer = product.Offer.Select(ToggleOfferForNonVipProductsWhenSubscribedToVip);
            shopBundleProductsWidget.DisplaySpecialBundle(product.Id, product.Name, product.LocalizedPrice, product.Items.ToList(), offer);
        }

        private void DisplayVipBundle(ConsumableDetails product)
        {
            // VIP bundles skip the toggle, so their VIP offer types stay even when subscriptions
            // are disabled.
            shopBundleProductsWidget.DisplayVipBundle(product.Id, product.Name, product.LocalizedPrice, product.Items.ToList(), product.Offer);
        }
    }
}
