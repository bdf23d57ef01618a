/*
 * Popup shop view contract; Show's title flag defaults to true when omitted.
 */
namespace Garvotor.Sylania.Shop.Presentation
{
    public interface ShopPopupView
    {
        void Show(bool showNotEnoughGoldTitle = true);

        void Hide();

        ShopWidget GenerateShop();
    }
}
