/*
 * Full shop screen: builds its ShopWidget, hides itself, and updates the stock bar with four
 * power-ups and gold.
 */
using Garvotor.Sylania.Shop.Core.Shared;

namespace Garvotor.Sylania.Shop.Presentation
{
	public interface ShopScreenView
	{
		void Hide();

		ShopWidget GenerateShop();
		
		void UpdateStockBar(ShopCurrencyPowerUp extraTimes, ShopCurrencyPowerUp bombs, ShopCurrencyPowerUp skips, ShopCurrencyPowerUp doubleGuesses, int gold);
	}
}
