/*
 * Maps each shop view type to the name of its prefab; the map is built once in the static
 * constructor, and ProvideShopPrefabsMapping hands that same instance to every caller.
 */
using Garvotor.Collections;
using Garvotor.Sylania.Shop.Presentation.Modal;
using Garvotor.Sylania.Shop.UnityDelivery;
using System;

namespace Garvotor.Sylania.Shop.Infrastructure.Provider
{
    public class ShopPrefabsProvider
    {
        private static readonly Map<Type, string> PrefabsMapping;

        static ShopPrefabsProvider()
        {
            // The Dictionary is converted with ToMap, so callers look names up through Map rather
            // than Dictionary.
            PrefabsMapping = new System.Collections.Generic.Dictionary<Type, string>()
            {
                { typeof(UnityShopScreenView), "ShopScreen" },
                { typeof(UnityShopPopupView), "ShopPopup" },
                { typeof(PurchaseModalWidget), "ShopPurchaseConfirmationPopup" }
            }.ToMap();
        }

        internal static Map<Type, string> ProvideShopPrefabsMapping()
        {
            return PrefabsMapping;
        }
    }
}
