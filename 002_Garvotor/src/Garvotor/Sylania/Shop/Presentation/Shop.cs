/*
 * Shop contract that holds a ShopLocation and buys products by id, each purchase yielding an
 * observable of BuyProductResult.
 */
using System;
using Garvotor.Sylania.Shop.Core.Domain;
using UniRx;

namespace Garvotor.Sylania.Shop.Presentation
{
    public interface Shop
    {
        /// <summary>
        /// Because this event returns a value, invoking it with several handlers yields only the
        /// last handler's observable.
        /// </summary>
        event Func<string, IObservable<BuyProductResult>> OnPurchase;
        ShopLocation GetShopLocation();
        void SetShopLocation(ShopLocation shopLocation);
        IObservable<BuyProductResult> PurchaseProduct(string productId);
    }
}
