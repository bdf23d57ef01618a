/*
 * Implements ShopService without a real store. Products come from the gateway and are keyed by id,
 * and every localized price is set to the literal text "...". Initialize must be subscribed before
 * GetConfiguredProductsAfterInitialization emits, because only its first product batch completes
 * the initialized subject. Purchases are validated through the subscriptions service with a fixed
 * JSON receipt, then reported as processed for the matching configured product.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvotor.Collections;
using Garvotor.Sylania.Shop.Domain;
using Garvotor.Sylania.Shop.Infrastructure;
using Garvotor.Utilities;
using Functional.Maybe;
using UniRx;

namespace Garvotor.Sylania.Shop.Services
{
    public class StubbedShopService : ShopService
    {
        private Map<string, ProductDetails> configuredProducts;
        /// <summary>
        /// Starts as a no-op, so a purchase finishing before a callback is set does not hit a null
        /// delegate.
        /// </summary>
        private event Action<ProductDetails> OnPurchaseProcessed = _ => { };
        private event Action<Maybe<ProductDetails>, string> OnPurchaseError = (_, __) => { };
        private readonly ShopGateway shopGateway;
        private readonly PurchaseAccreditationService purchaseAccreditationService;
        private readonly SubscriptionsService subscriptionsService;
        /// <summary>
        /// An AsyncSubject delivers its last value on completion to every subscriber, including
        /// those that subscribe afterwards. Callers waiting for products therefore get them whether
        /// they subscribed before or after initialization.
        /// </summary>
        private readonly AsyncSubject<Unit> initialized = new AsyncSubject<Unit>();

        protected StubbedShopService()
        {
        }

        public StubbedShopService(ShopGateway shopGateway,
            PurchaseAccreditationService purchaseAccreditationService,
            SubscriptionsService subscriptionsService)
        {
            configuredProducts = Map.Empty<string, ProductDetails>();
            this.shopGateway = shopGateway;
            this.purchaseAccreditationService = purchaseAccreditationService;
            this.subscriptionsService = subscriptionsService;
        }

        public virtual void SetPurchaseProcessedCallback(Action<ProductDetails> callback)
        {
            OnPurchaseProcessed = callback;
        }

        public virtual void SetPurchaseErrorCallback(Action<Maybe<ProductDetails>, string> callback)
        {
            OnPurchaseError = callback;
        }

        public virtual void InitiatePurchase(string productId)
        {
            // The same receipt is sent for every product id.
            var jsonReceipt = "{ \"platform\": \"stub\", \"payload\":\"{}\" }";
            subscriptionsService.ValidateSubscription(productId, jsonReceipt,
                _ => { OnPurchaseProcessed(configuredProducts[productId]); });
        }

        public virtual IObservable<Unit> Initialize()
        {
            // Whatever the subscriptions service triggers through this callback reloads the
            // product map; the reload is subscribed and then left to run.
            subscriptionsService.Setup(null, () => { RefreshConfiguredProducts().Subscribe(); });
            return shopGateway.RetrieveProducts()
                .Do(products =>
                {
                    // Only consumables and subscriptions enter the map at this point. Later
                    // emissions cannot signal again, because the subject is already completed.
                    products.ForEach(AddProductToConfiguredProducts);
                    initialized.OnNext(Unit.Default);
                    initialized.OnCompleted();
                })
                .AsUnitObservable();
        }

        public virtual List<ProductDetails> GetConfiguredProducts()
        {
            return configuredProducts.Values();
        }

        public virtual IObservable<List<ProductDetails>> GetConfiguredProductsAfterInitialization()
        {
            // The map is read when the subject emits, not when this method is called, so a late
            // subscriber sees any map replaced by a refresh.
            return initialized.Select(_ => configuredProducts.Values());
        }


        public virtual IObservable<Unit> RefreshConfiguredProducts()
        {
            // Replaces the whole map with all gateway products, without the consumable or
            // subscription filter used during initialization. Because SelectMany flattens the
            // list, the result emits one Unit per product and nothing for an empty list.
            return shopGateway.RetrieveProducts()
                .SelectMany(products =>
                {
                    products.ForEach(product => { product.SetLocalizedPrize("..."); });
                    configuredProducts = products.GroupBy(product => product.Id).ToMap();

                    return products;
                }).AsUnitObservable();
        }

        private void AddProductToConfiguredProducts(ProductDetails product)
        {
            product.SetLocalizedPrize("...");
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
