/*
 * Purchase service contract in which callers register processed and error callbacks.
 * InitiatePurchase returns void, so outcomes can only arrive through those callbacks. The error
 * callback's product is a Maybe and may be absent. Product loading is observable, except
 * GetConfiguredProducts, which returns synchronously.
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

        void SetPurchaseErrorCallback(Action<Maybe<ProductDetails>, string> callback);

        void InitiatePurchase(string productId);

        UniRx.IObservable<Unit> Initialize();

        List<ProductDetails> GetConfiguredProducts();

        UniRx.IObservable<List<ProductDetails>> GetConfiguredProductsAfterInitialization();

        UniRx.IObservable<Unit> RefreshConfiguredProducts();
    }
}
