/*
 * Shop screen view contract that also redraws a stock bar from five counts.
 */
namespace Garvotor.Sylania.Shop.Presentation
{
    public interface ShopScreenView
    {
        void Show();

        void Hide();

        ShopWidget GenerateShop();

        void UpdateStockBar(int extratimes, int bombs, int skips, int doubleguesses, int gold);
    }
}
