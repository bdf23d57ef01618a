/*
 * Opens the shop popup from classic mode without returning anything, unlike the battle mode
 * gateway, which returns an observable.
 */
namespace Garvotor.Sylania.ClassicMode.Shared
{
    public interface ClassicModeShopPopupGateway
    {
        void ShowShopPopup();
    }
}
