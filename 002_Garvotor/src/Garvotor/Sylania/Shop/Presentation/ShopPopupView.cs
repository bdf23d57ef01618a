/*
 * Popup view that builds and returns a ShopWidget.
 */
namespace Garvotor.Sylania.Shop.Presentation
{
    public interface ShopPopupView
    {
        ShopWidget GenerateShop();
    }
}
