/*
 * Abstract base for Unity shop screens. It stores where the shop was opened from and routes
 * product purchases to whichever handler is subscribed to OnPurchase.
 */
using System;
using UniRx;
using UnityEngine;

using IAP = UnityEngine.Purchasing;
using Garvotor.Sylania.Shop.Core.Domain;
using Functional.Maybe;

namespace Garvotor.Sylania.Shop.UnityDelivery
{
    public abstract class UnityShop : MonoBehaviour, Presentation.Shop
    {
        ShopLocation shopLocation;

        protected UnityShop()
        { }

        /// <summary>
        /// Wraps the stored location in a Maybe and returns ShopScreen if that Maybe is empty.
        /// </summary>
        public ShopLocation GetShopLocation()
        {
            return shopLocation.ToMaybe().OrElse(ShopLocation.ShopScreen);
        }

        public void SetShopLocation(ShopLocation shopLocation)
        {
            this.shopLocation = shopLocation;
        }

        public event Func<string, IObservable<BuyProductResult>> OnPurchase;

        /// <summary>
        /// Invokes the event delegate and returns its observable. With several subscribers, a C#
        /// multicast delegate returns the last handler's result.
        /// </summary>
        public IObservable<BuyProductResult> PurchaseProduct(string productId)
        {
            return OnPurchase(productId);
        }

    }
}
