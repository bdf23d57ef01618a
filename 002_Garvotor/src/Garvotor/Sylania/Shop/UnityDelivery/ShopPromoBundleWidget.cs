/*
 * Promo bundle view that shows a product name, price and items, hides, and raises OnPurchase.
 */
using System;
using System.Collections.Generic;
using Garvotor.Sylania.Shop.Domain;

namespace Garvotor.Sylania.Shop.UnityDelivery
{
    public interface ShopPromoBundleWidget
    {
        event Action OnPurchase;
        void Show(string productName, string price, List<ProductItem> productItems);
        void Hide();
    }
}
