/*
 * Opens the shop popup at a location the caller chooses, through the shop navigator.
 */
using Garvotor.Sylania.Inventory.Shared;
using Garvotor.Sylania.Shop.Presentation;
using UniRx;

namespace Garvotor.Sylania.Integration.Inventory
{
    /// <summary>
    /// Opens the shop popup from the out-of-lives modal.
    /// </summary>
    public class OutOfLivesShopPopupModuleGateway : OutOfLivesShopPopupGateway
    {
        private readonly ShopNavigator shopNavigator;

        public OutOfLivesShopPopupModuleGateway(ShopNavigator shopNavigator)
        {
            this.shopNavigator = shopNavigator;
        }

        public void ShowShopPopup(ShopLocation shopLocation)
        {
            // Subscribe starts the request with no handlers and returns at once, so the caller
            // gets no result or error back.
            shopNavigator.OnShopPopupRequested(shopLocation).Subscribe();
        }
    }
}
