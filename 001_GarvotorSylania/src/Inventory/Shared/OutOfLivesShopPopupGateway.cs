/*
 * Opens the shop popup at a given shop location.
 */
namespace Garvotor.Sylania.Inventory.Shared
{
    public interface OutOfLivesShopPopupGateway
    {
        void ShowShopPopup(ShopLocation shopLocation);
    }
}
