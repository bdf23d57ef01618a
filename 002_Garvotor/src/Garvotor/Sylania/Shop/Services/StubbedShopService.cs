/*
 * Shop service that reads its catalogue from the gateway and completes purchases through the
 * subscriptions service, using a fixed stub receipt instead of a store. Initialize registers a
 * refresh with the subscriptions service, loads products into an id-keyed map and then completes
 * the initialized subject. GetConfiguredProductsAfterInitialization waits on that subject.
 * RefreshConfiguredProducts reloads deals and products, and InitiatePurchase reports the stored
 * product through the purchase-processed callback once validation answers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvotor.Collections;
using Garvotor.Sylania.Shop.Core.Domain;
using Garvotor.Sylania.Shop.Deals;
using Garvotor.Sylania.Shop.Deals.Domain;
using Garvotor.Sylania.Shop.Domain;
using Garvotor.Sylania.Shop.Infrastructure.UnityWrappers;
using Functional.Maybe;
using UniRx;

namespace Garvotor.Sylania.Shop.Services
{
    public class StubbedShopService : ShopService
    {
        private const string mockReceipt = "{ \"platform\": \"stub\", \"payload\":\"{}\" }";

        private Map<string, ProductDetails> configuredProducts;
        private readonly ShopGateway shopGateway;
        private readonly SubscriptionsService subscriptionsService;
        private readonly DealService dealService;
        /// <summary>
        /// AsyncSubject replays its single value to late subscribers, so callers that subscribe
        /// after Initialize still receive it.
        /// </summary>
        private readonly AsyncSubject<Unit> initialized = new AsyncSubject<Unit>();
        /// <summary>
        /// The default callbacks do nothing, so purchases and errors go unreported until the
        /// setters are called.
        /// </summary>
        private Action<ProductDetails> OnPurchaseProcessed = _ => { };
        private Action<Maybe<ProductDetails>, string> OnPurchaseError = (_, __) => { };

        protected StubbedShopService()
        {
        }
        
        public StubbedShopService(ShopGateway shopGateway, SubscriptionsService subscriptionsService, DealService dealService)
        {
            configuredProducts = Map.Empty<string, ProductDetails>();
            this.shopGateway = shopGateway;
            this.subscriptionsService = subscriptionsService;
            this.dealService = dealService;
        }
        public virtual void SetPurchaseProcessedCallback(Action<ProductDetails> callback)
        {
            this.OnPurchaseProcessed = callback;
        }
        
        public virtual void SetPurchaseErrorCallback(Action<Maybe<ProductDetails>, string> callback)
        {
            this.OnPurchaseError = callback;
        }
        
        public virtual void InitiatePurchase(string productId)
        {
            // The validation result is ignored: the callback fires with the configured product
            // whatever boolean comes back.
            subscriptionsService.ValidateSubscription(productId, mockReceipt, _ =>
            {
                OnPurchaseProcessed(configuredProducts[productId]);
            });
        }

        public virtual IObservable<Unit> Initialize()
        {
            // A null store controller is passed, and each subscription status change triggers a
            // catalogue refresh.
            subscriptionsService.Setup(null, () => { RefreshConfiguredProducts().Subscribe(); });
            // The Do step runs only when the caller subscribes to the returned stream, so nothing
            // is stored or signalled until then.
            return shopGateway.RetrieveProducts().Do(products =>
            {
                products.ProductDetails.ForEach(AddProductToConfiguredProducts);
                initialized.OnNext(Unit.Default);
                initialized.OnCompleted();
            }).AsUnitObservable();
        }
        
        public virtual List<ProductDetails> GetConfiguredProducts()
        {
            return configuredProducts.Values();
        }
        
        public virtual IObservable<List<ProductDetails>> GetConfiguredProductsAfterInitialization()
        {
            // Waits for Initialize to store the catalogue, then returns the current snapshot.
            return initialized.Select(_ => configuredProducts.Values());
        }

        public virtual IObservable<Unit> RefreshConfiguredProducts()
        {            
            // For each emission, deals are saved before the product map is rebuilt.
            return shopGateway.RetrieveProducts()
                .Do(SaveDeals)
                .Do(SaveConfiguredProducts)
                .AsUnitObservable();
        }

        private void SaveDeals(Products products)
        {
            dealService.SaveDeals(products.Deals);
        }

        private void SaveConfiguredProducts(Products products)
        {
            var productList = products.ProductDetails;
            productList.ForEach(product =>
            {
                product.SetLocalizedPrize("...");
            });
            // Replaces the whole map keyed by Id, so products missing from this response
            // disappear. Unlike Initialize, no consumable or subscription filter applies here.
            configuredProducts = productList.GroupBy(product => product.Id).ToMap();
        }

        private void AddProductToConfiguredProducts(ProductDetails product)
        {
            product.SetLocalizedPrize("...");
            // Products that are neither consumable nor subscriptions are left out of the map.
            if (product.IsConsumable)
            {
                configuredProducts.Put(product.Id, product);
            }
            else if (product.IsSubscription)
            {
                configuredProducts.Put(product.Id, product);
            }
        }
    }
}
