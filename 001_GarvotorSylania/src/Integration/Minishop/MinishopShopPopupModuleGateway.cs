/*
 * Passes the minishop's request for the shop popup on to the shop navigator, with the shop
 * location and whether the not-enough-gold title shows.
 */
using Garvotor.Sylania.Minishop.Shared;
using Garvotor.Sylania.Shop.Presentation;
using UniRx;

namespace Garvotor.Sylania.Integration.Minishop
{
    /// <summary>
    /// Opens the shop popup from the minishop.
    /// </summary>
    public class MinishopShopPopupModuleGateway : MinishopShopPopupGateway
    {
        private readonly ShopNavigator shopNavigator;

        public MinishopShopPopupModuleGateway(ShopNavigator shopNavigator)
        {
            this.shopNavigator = shopNavigator;
        }

        public void ShowShopPopup(ShopLocation shopLocation, bool showNotEnoughGoldTitle = true)
        {
            // The returned observable is subscribed and the subscription is dropped, so
            // ShowShopPopup returns without waiting for the popup.
            shopNavigator.OnShopPopupRequested(shopLocation, showNotEnoughGoldTitle: showNotEnoughGoldTitle).Subscribe();
        }
    }
}
