/*
 * Opens the shop popup at the classic-mode location through the shop navigator.
 */
using Garvotor.Sylania.ClassicMode.Shared;
using Garvotor.Sylania.Shop.Presentation;
using UniRx;

namespace Garvotor.Sylania.Integration.ClassicMode
{
    /// <summary>
    /// Opens the shop popup at the classic game's place.
    /// </summary>
    public class ClassicModeShopPopupModuleGateway : ClassicModeShopPopupGateway
    {
        private readonly ShopNavigator shopNavigator;

        public ClassicModeShopPopupModuleGateway(ShopNavigator shopNavigator)
        {
            this.shopNavigator = shopNavigator;
        }

        public void ShowShopPopup()
        {
            // Subscribe starts the request with no handlers, so this method returns at once and
            // the caller never sees its result or error.
            shopNavigator.OnShopPopupRequested(ShopLocation.ClassicMode).Subscribe();
        }
    }
}
