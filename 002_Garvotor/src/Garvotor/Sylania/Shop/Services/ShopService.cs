/*
 * Store purchase service whose InitiatePurchase returns nothing, so outcomes reach callers only
 * through the processed and error callbacks set on it; Initialize and RefreshConfiguredProducts
 * signal completion as observables.
 */
using System;
using System.Collections.Generic;
using Garvotor.Sylania.Shop.Domain;
using Functional.Maybe;
using UniRx;

namespace Garvotor.Sylania.Shop.Services
{
    public interface ShopService
    {
        void SetPurchaseProcessedCallback(Action<ProductDetails> callback);

        /// <summary>
        /// The error callback receives the product as a Maybe, since it may be absent, plus a
        /// message string.
        /// </summary>
        void SetPurchaseErrorCallback(Action<Maybe<ProductDetails>, string> callback);

        void InitiatePurchase(string productId);

        IObservable<Unit> Initialize();

        List<ProductDetails> GetConfiguredProducts();

        IObservable<List<ProductDetails>> GetConfiguredProductsAfterInitialization();

        IObservable<Unit> RefreshConfiguredProducts();
    }
}
