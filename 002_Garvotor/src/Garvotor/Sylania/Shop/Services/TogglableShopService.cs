/*
 * Routes each shop call to one of two ShopService implementations: a stubbed one and a Unity one.
 * The choice is made by a flag that is evaluated again on every call, not fixed at construction.
 * Callback setters, purchase initiation and product queries each check the flag and delegate to
 * just one service. Initialize is the exception and starts both services. Callbacks reach only the
 * service that was selected when they were set, so purchases report through them only while the
 * flag keeps the same value.
 */
using System;
using System.Collections.Generic;
using Garvotor.Sylania.Shop.Core.Shared;
using Garvotor.Sylania.Shop.Domain;
using UniRx;

namespace Garvotor.Sylania.Shop.Services
{
    public class TogglableShopService : ShopService
    {
        private readonly ShopService unityShopService;
        private readonly StubbedShopService stubbedShopService;
        /// <summary>
        /// Stored as a delegate rather than a bool, so each call re-runs the check. True selects
        /// the stubbed service and false the Unity one.
        /// </summary>
        private readonly Func<bool> shouldUseStubbedSubscriptions;

        public TogglableShopService(ShopService unityShopService, StubbedShopService stubbedShopService,
            ShouldUseStubbedSubscriptions shouldUseStubbedSubscriptions)
        {
            this.unityShopService = unityShopService;
            this.stubbedShopService = stubbedShopService;
            this.shouldUseStubbedSubscriptions = shouldUseStubbedSubscriptions.Execute;
        }

        /// <summary>
        /// Only the service selected at this moment keeps the callback; the other service is left
        /// untouched.
        /// </summary>
        public void SetPurchaseProcessedCallback(Action<ProductDetails> callback)
        {
            if (shouldUseStubbedSubscriptions())
            {
                stubbedShopService.SetPurchaseProcessedCallback(callback);
            }
            else
            {
                unityShopService.SetPurchaseProcessedCallback(callback);
            }
        }

        public void SetPurchaseErrorCallback(Action<Functional.Maybe.Maybe<ProductDetails>, string> callback)
        {
            if (shouldUseStubbedSubscriptions())
            {
                stubbedShopService.SetPurchaseErrorCallback(callback);
            }
            else
            {
                unityShopService.SetPurchaseErrorCallback(callback);
            }
        }

        /// <summary>
        /// The purchase result comes back through the callbacks registered on the same service this
        /// call selects.
        /// </summary>
        public void InitiatePurchase(string productId)
        {
            if (shouldUseStubbedSubscriptions())
            {
                stubbedShopService.InitiatePurchase(productId);
            }
            else
            {
                unityShopService.InitiatePurchase(productId);
            }
        }

        /// <summary>
        /// Merge subscribes to both initializations whatever the flag says. It emits each one's
        /// values, completes only after both complete, and ends early if either errors.
        /// </summary>
        public IObservable<Unit> Initialize()
        {
            return Observable.Merge(
                stubbedShopService.Initialize(),
                unityShopService.Initialize()
            );
        }

        public List<ProductDetails> GetConfiguredProducts()
        {
            return shouldUseStubbedSubscriptions() ? stubbedShopService.GetConfiguredProducts() :
                unityShopService.GetConfiguredProducts();
        }

        /// <summary>
        /// The flag is read when this method is called, not when the returned observable is
        /// subscribed.
        /// </summary>
        public IObservable<List<ProductDetails>> GetConfiguredProductsAfterInitialization()
        {
            return shouldUseStubbedSubscriptions() ? stubbedShopService.GetConfiguredProductsAfterInitialization() :
                unityShopService.GetConfiguredProductsAfterInitialization();
        }

        public IObservable<Unit> RefreshConfiguredProducts()
        {
            return shouldUseStubbedSubscriptions() ? stubbedShopService.RefreshConfiguredProducts() :
                unityShopService.RefreshConfiguredProducts();
        }
    }
}
