/*
 * Keeps a stock bar widget in step with the shop inventory. The public constructor subscribes
 * Present to inventory changes and keeps that subscription in a disposer. Present reads gold and
 * four currency power-ups and pushes each power-up's amount and infinite flag, plus the gold
 * count, to the widget. The protected parameterless constructor leaves both fields null and
 * subscribes to nothing.
 */
using System;
using Garvotor.Sylania.Shop.Core.Shared;
using Garvotor.Sylania.Shop.Domain;
using Garvotor.Utilities.Rx;
using UniRx;

namespace Garvotor.Sylania.Shop.Presentation
{
	public class ShopStockBarWidgetPresenter
	{
		private readonly StockBarWidget stockBarWidget;
		private readonly ShopInventoryGateway shopInventoryGateway;
		private readonly Disposer disposer = Disposer.Create();
		
		protected ShopStockBarWidgetPresenter(){}
		
		public ShopStockBarWidgetPresenter(StockBarWidget stockBarWidget, ShopInventoryGateway shopInventoryGateway)
		{
			this.stockBarWidget = stockBarWidget;
			this.shopInventoryGateway = shopInventoryGateway;

			// Present is not called here, so the bar is first drawn by an explicit Present call or
			// by the first inventory change.
			IDisposable inventoryChangeSubscription = shopInventoryGateway.DoOnInventoryChange(Present);
			disposer.Add(inventoryChangeSubscription);
		}

		public virtual void Present()
		{
			var gold = shopInventoryGateway.GetStock(Currency.Gold);
			var bombsCurrencyPowerUp = shopInventoryGateway.GetCurrencyPowerUp(Currency.Bombs);
			var skipsCurrencyPowerUp = shopInventoryGateway.GetCurrencyPowerUp(Currency.Skips);
			var doubleGuessesCurrencyPowerUp = shopInventoryGateway.GetCurrencyPowerUp(Currency.DoubleGuesses);
			var extraTimesCurrencyPowerUp = shopInventoryGateway.GetCurrencyPowerUp(Currency.ExtraTimes);
			// Arguments are passed in the parameter order of UpdateStockBar, which starts with
			// extra times rather than in the order the values were read.
			UpdateStockBar(extraTimesCurrencyPowerUp, bombsCurrencyPowerUp, skipsCurrencyPowerUp, doubleGuessesCurrencyPowerUp, gold);
		}

		private void UpdateStockBar(
			ShopCurrencyPowerUp extraTimes,
			ShopCurrencyPowerUp bombs,
			ShopCurrencyPowerUp skips,
			ShopCurrencyPowerUp doubleGuesses,
			int gold
		)
		{
			stockBarWidget.SetExtraTimes(extraTimes.Amount, extraTimes.Infinite);
			stockBarWidget.SetBombs(bombs.Amount, bombs.Infinite);
			stockBarWidget.SetSkips(skips.Amount, skips.Infinite);
			stockBarWidget.SetDoubleGuesses(doubleGuesses.Amount, doubleGuesses.Infinite);
			stockBarWidget.SetGold(gold);
		}
	}
}
