/*
 * Creates a gold product card under the layout container and initializes it with the purchase
 * callback, id, price, amount and optional offer. The widget is returned so the caller can keep a
 * reference to it. The layout group positions each added card.
 */
using System;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Shop.Domain;
using Functional.Maybe;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.Shop.UnityDelivery
{
    public class ShopGoldContainer : MonoBehaviour
    {
        [SerializeField] private LayoutGroup container;

        public ShopGoldWidget AddGoldProduct(ShopGoldWidget prefab,Action<string> OnPurchase, string productId, string price, int amount, Maybe<Offer> offerType)
        {
            var widget = Instantiate(prefab, container.transform);
            widget.Initialize(OnPurchase, productId, price, amount, offerType);
            return widget;
        }

    }
}
