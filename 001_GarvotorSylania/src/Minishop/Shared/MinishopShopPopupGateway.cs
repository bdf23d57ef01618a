/*
 * Opens the shop popup, requesting the not-enough-gold title unless the caller passes false.
 */
namespace Garvotor.Sylania.Minishop.Shared
{
    public interface MinishopShopPopupGateway
    {
        void ShowShopPopup(ShopLocation shopLocation, bool showNotEnoughGoldTitle = true);
    }
}
