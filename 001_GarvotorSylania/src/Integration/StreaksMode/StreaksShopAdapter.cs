/*
 * Opens the shop popup, tagged with the streaks mode location.
 */
using Garvotor.Sylania.Shop.Presentation;
using Garvotor.Sylania.StreaksMode.Shared;
using UniRx;

namespace Garvotor.Sylania.Integration.StreaksMode
{
    /// <summary>
    /// Opens the shop popup from streaks mode.
    /// </summary>
    public class StreaksShopAdapter : StreaksModeShopPopupGateway
    {
        private readonly ShopNavigator shopNavigator;

        public StreaksShopAdapter(ShopNavigator shopNavigator)
        {
            this.shopNavigator = shopNavigator;
        }

        public void ShowShopPopup()
        {
            // Subscribe starts the request, and its emitted values are ignored. The subscription
            // is not kept or disposed here, so the popup flow runs to its own end.
            shopNavigator.OnShopPopupRequested(ShopLocation.StreaksMode).Subscribe();
        }
    }
}
