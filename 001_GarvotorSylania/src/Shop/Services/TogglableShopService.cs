/*
 * Routes each shop call to either the stubbed or the Unity-backed shop service, re-reading the
 * debug toggle on every call rather than once at construction. Because of this, callbacks
 * registered while the toggle was in one state stay on that implementation if the toggle later
 * flips. Initialize differs from the other methods: it starts both implementations and merges
 * their completions, so both are initialized whatever the toggle says.
 */
using System;
using System.Collections.Generic;

namespace Garvotor.Sylania.Shop.Services
{
    public class TogglableShopService : ShopService
    {
        private readonly Garvotor.Sylania.Shop.Infrastructure.UnityShopService unityShopService;
        private readonly StubbedShopService stubbedShopService;
        private readonly Garvotor.Sylania.DevelopmentTools.DebugMenu.Infrastructure.DebugToggles debugToggles;

        public TogglableShopService(Garvotor.Sylania.Shop.Infrastructure.UnityShopService unityShopService, StubbedShopService stubbedShopService, Garvotor.Sylania.DevelopmentTools.DebugMenu.Infrastructure.DebugToggles debugToggles)
        {
            this.unityShopService = unityShopService;
            this.stubbedShopService = stubbedShopService;
            this.debugToggles = debugToggles;
        }
        
        /// <summary>
        /// The callback is registered on only the implementation selected at this moment.
        /// </summary>
        public void SetPurchaseProcessedCallback(Action<global::Garvotor.Sylania.Shop.Domain.ProductDetails> callback)
        {
            if (debugToggles.ShouldUseStubbedSubscriptions())
            {
                stubbedShopService.SetPurchaseProcessedCallback(callback);
            }
            else
            {
                unityShopService.SetPurchaseProcessedCallback(callback);
            }
        }

        public void SetPurchaseErrorCallback(Action<Functional.Maybe.Maybe<global::Garvotor.Sylania.Shop.Domain.ProductDetails>, string> callback)
        {
            if (debugToggles.ShouldUseStubbedSubscriptions())
            {
                stubbedShopService.SetPurchaseErrorCallback(callback);
            }
            else
            {
                unityShopService.SetPurchaseErrorCallback(callback);
            }
        }

        /// <summary>
        /// The purchase goes to the implementation selected now, and its outcome arrives through
        /// the callbacks registered on that same implementation.
        /// </summary>
        public void InitiatePurchase(string productId)
        {
            if (debugToggles.ShouldUseStubbedSubscriptions())
            {
                stubbedShopService.InitiatePurchase(productId);
            }
            else
            {
                unityShopService.InitiatePurchase(productId);
            }
        }

        public UniRx.IObservable<UniRx.Unit> Initialize()
        {
            // Merge emits each Unit from both sources and completes after both complete; an error
            // from either ends the merged stream.
            return UniRx.Observable.Merge(stubbedShopService.Initialize(), unityShopService.Initialize());
        }

        public System.Collections.Generic.List<global::Garvotor.Sylania.Shop.Domain.ProductDetails> GetConfiguredProducts()
        {
            // Returns only the selected implementation's list; the two lists are never combined.
            return debugToggles.ShouldUseStubbedSubscriptions() ? stubbedShopService.GetConfiguredProducts() : unityShopService.GetConfiguredProducts();
        }

        public UniRx.IObservable<List<global::Garvotor.Sylania.Shop.Domain.ProductDetails>> GetConfiguredProductsAfterInitialization()
        {
            return debugToggles.ShouldUseStubbedSubscriptions() ? stubbedShopService.GetConfiguredProductsAfterInitialization() : unityShopService.GetConfiguredProductsAfterInitialization();
        }

        public UniRx.IObservable<UniRx.Unit> RefreshConfiguredProducts()
        {
            return debugToggles.ShouldUseStubbedSubscriptions() ? stubbedShopService.RefreshConfiguredProducts() : unityShopService.RefreshConfiguredProducts();
        }
    }
}
