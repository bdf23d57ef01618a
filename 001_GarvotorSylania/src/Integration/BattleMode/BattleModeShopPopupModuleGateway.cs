/*
 * Opens the shop popup with the battle mode location fixed. It returns the shop navigator's
 * observable, so battle code can follow the popup.
 */
using Garvotor.Sylania.BattleMode.Shared;
using Garvotor.Sylania.Shop.Presentation;
using UniRx;

namespace Garvotor.Sylania.Integration.BattleMode
{
    /// <summary>
    /// Opens the shop popup from battle mode.
    /// </summary>
    public class BattleModeShopPopupModuleGateway : BattleModeShopPopupGateway
    {
        private readonly ShopNavigator shopNavigator;

        public BattleModeShopPopupModuleGateway(ShopNavigator shopNavigator)
        {
            this.shopNavigator = shopNavigator;
        }

        public IObservable<Unit> ShowShopPopup()
        {
            return shopNavigator.OnShopPopupRequested(ShopLocation.BattleMode);
        }
    }
}
