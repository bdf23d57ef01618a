/*
 * Placeholder shop service that answers every call immediately with fixed or empty data. Setting
 * the purchase-processed callback invokes it on the spot with one hard-coded consumable.
 * InitiatePurchase only loads the catalogue from the gateway, and GetConfiguredProducts exposes
 * whatever that load stored.
 */
using System;
using System.Collections.Generic;
using Garvotor.Sylania.Shop.Core.Domain;
using Garvotor.Sylania.Shop.Deals.Domain;
using Garvotor.Sylania.Shop.Domain;
using Garvotor.Sylania.Shop.Services;
using Garvotor.Sylania.Shop.Infrastructure.UnityWrappers;
using Functional.Maybe;
using UniRx;

namespace Garvotor.Sylania.Shop.Services
{
    public class DummyShopService : ShopService
    {
        private readonly ShopGateway shopGateway;
        private Products products;

        public DummyShopService(ShopGateway shopGateway)
        {
            this.shopGateway = shopGateway;
        }

        /// <summary>
        /// No purchase needs to happen first: the callback runs during this call with a 0.99
        /// consumable granting one bomb and no offer.
        /// </summary>
        public void SetPurchaseProcessedCallback(Action<ProductDetails> callback)
        {
            var price = 0.99;
            var productDetailsDto = new ConsumableDetails("product_id", "store_id", price, ProductSkin.StandardBundle, new List<ProductItem>()
            {
                new ProductItem(Currency.Bombs, 1)
            }, Maybe<Offer>.Nothing, true);
            callback(productDetailsDto);
        }

        public void SetPurchaseErrorCallback(Action<Maybe<ProductDetails>, string> callback)
        {
        }

        /// <summary>
        /// The productId is ignored. The subscription stores the gateway's products in the field
        /// read by GetConfiguredProducts, replacing any earlier result.
        /// </summary>
        public void InitiatePurchase(string productId)
        {
            shopGateway.RetrieveProducts().Subscribe(results => { products = results;});
        }

        public IObservable<Unit> Initialize()
        {
            return Observable.ReturnUnit();
        }

        public List<ProductDetails> GetConfiguredProducts()
        {
            // Empty until InitiatePurchase has loaded products.
            return products == null ? new List<ProductDetails>() : products.ProductDetails;
        }
        
        public IObservable<List<ProductDetails>> GetConfiguredProductsAfterInitialization()
        {
            // Always an empty list, independent of anything InitiatePurchase has loaded.
            return Observable.Return(new List<ProductDetails>());
        }

        public IObservable<Unit> RefreshConfiguredProducts()
        {
            return Observable.ReturnUnit();
        }

        public List<Deal> GetDailyDeals()
        {
            return new List<Deal>();
        }
    }
}
