/*
 * Shows the shop's gold products: each refresh resets the widget, fetches every local product with
 * no filter, keeps the consumable purchasable ones and displays those flagged as standard or VIP
 * products. Purchases clicked in the widget go to Shop, and each purchase result triggers a full
 * refresh. Standard products lose VIP-typed offers when VIP subscriptions are disabled; VIP
 * products keep theirs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shop.Core;
using Garvotor.Sylania.Shop.Core.Actions;
using Garvotor.Sylania.Shop.Domain;
using Functional.Maybe;
using UniRx;
using UnityEngine;

namespace Garvotor.Sylania.Shop.Presentation
{
    public class ShopGoldProductsWidgetPresenter
    {
        private readonly Shop shop;
        private readonly RetrieveLocalProducts retrieveLocalProducts;
        private readonly ShopGoldProductsWidget shopGoldProductWidget;
        private readonly ShopFeatureChecker shopFeatureChecker;

        protected ShopGoldProductsWidgetPresenter() {}

        public ShopGoldProductsWidgetPresenter(Shop shop, 
            RetrieveLocalProducts retrieveLocalProducts,
            ShopGoldProductsWidget shopGoldProductWidget,
            ShopFeatureChecker shopFeatureChecker)
        {
            this.shop = shop;
            this.retrieveLocalProducts = retrieveLocalProducts;
            this.shopGoldProductWidget = shopGoldProductWidget;
            this.shopFeatureChecker = shopFeatureChecker;
            
            // Wired once in the constructor; every buy click routes through OnPurchase to Shop.
            this.shopGoldProductWidget.OnPurchase += OnPurchase;
        }

        public virtual void Present()
        {
            RefreshView();
        }

        public void OnPurchase(string productId)
        {
              // Refreshes on each emitted result, whatever the result says.
              shop.PurchaseProduct(productId)
                .Subscribe(result => { RefreshView(); });
        }

        private void AddProducts(List<ProductDetails> productDetails)
        {
            // GetConsumablesDetails returns List<ConsumableDetails>, which isn't a
            // List<ProductDetails>, so this resolves to the IEnumerable<ConsumableDetails>
            // overload instead of calling itself.
            AddProducts(GetConsumablesDetails(productDetails));
        }

        private List<ConsumableDetails> GetConsumablesDetails(List<ProductDetails> productDetails)
        {
            // The cast relies on every product flagged IsConsumable being a ConsumableDetails, or
            // it throws InvalidCastException.
            return productDetails
                .Where(product => product.IsConsumable && product.Purchasable)
                .Select(product => (ConsumableDetails) product)
                .ToList();
        }

        private void AddProducts(IEnumerable<ConsumableDetails> productsDetails)
        {
            var selectedProducts = productsDetails.Where(product => product.IsStandardProduct || product.IsVipProduct).ToList();
            if (!selectedProducts.Any()) return;

            selectedProducts.ForEach(DisplayProduct);
        }

        private void DisplayProduct(ConsumableDetails product)
        {
            // A product flagged both standard and VIP is shown once, as standard.
            if (product.IsStandardProduct)
            {
                DisplayStandardProduct(product);
            }
            else if (product.IsVipProduct)
            {
                DisplayVipProduct(product);
            }
        }

        private void DisplayStandardProduct(ConsumableDetails product)
        {
            var offer = product.Offer.Select(ToggleOfferForNonVipProductsWhenSubscribedToVip);
            // Only the first item is shown, and First throws on an empty item list, so every
            // standard or VIP product needs at least one item.
            shopGoldProductWidget.DisplayStandardProduct(product.Id, product.LocalizedPrice, product.Items.First(), offer);
        }

        private void DisplayVipProduct(ConsumableDetails product)
        {
            shopGoldProductWidget.DisplayVipProduct(product.Id, product.LocalizedPrice, product.Items.First(), product.Offer);
        }
        
        private Offer ToggleOfferForNonVipProductsWhenSubscribedToVip(Offer offer)
        {
            // With subscriptions disabled, VipPrice, VipExtraPowerUps and VipExtraGold offers
            // become null; with them enabled every offer passes through.
            if (shopFeatureChecker.AreVipSubscriptionsEnabled()) return offer;

            return offer.Type == OfferType.VipPrice ||
                   offer.Type == OfferType.VipExtraPowerUps ||
                   offer.Type == OfferType.VipExtraGold ? null : offer;
        }

        private void RefreshView()
        {
            // Reset runs before the asynchronous fetch, so old entries are gone before new ones
            // arrive.
            shopGoldProductWidget.Reset();
            RefreshProducts();
        }

        private void RefreshProducts()
        {
            // No predicate is passed, so every local product is fetched and the filtering happens
            // in AddProducts.
            retrieveLocalProducts.Execute(Maybe<Predicate<ProductDetails>>.Nothing)
                .Subscribe(AddProducts);
        }
    }
}
