/*
 * Drives the full shop screen. The constructor generates the shop content in the view and builds a
 * widget presenter on it. Present shows the shop with subscriptions included, fills the stock bar
 * and then keeps it in step with inventory changes. Hide hides the view and disposes the inventory
 * listener held in the disposer.
 */
using Garvotor.Sylania.Shared.Presentation;
using Garvotor.Sylania.Shop.Core.Shared;
using Garvotor.Sylania.Shop.Domain;
using Garvotor.Sylania.Shop.UnityDelivery;
using Garvotor.Sylania.Shop.Presentation;
using Garvotor.Utilities.Rx;
using System;

namespace Garvotor.Sylania.Shop.Presentation
{
    public class ShopScreenPresenter : Hideable
    {
        private readonly ShopScreenView shopScreenView;
        private readonly ShopInventoryGateway shopInventoryGateway;
        private ShopWidgetPresenter shopWidgetPresenter;
        private readonly Disposer disposer = Disposer.Create();

        protected ShopScreenPresenter()
        {
        }

        public ShopScreenPresenter(ShopScreenView shopScreenView, ShopWidgetPresenterFactory shopWidgetPresenterFactory, ShopInventoryGateway shopInventoryGateway, ShopNavigator navigator)
        {
            this.shopScreenView = shopScreenView;
            this.shopInventoryGateway = shopInventoryGateway;
            var generateShopBtnView = shopScreenView.GenerateShop();
            shopWidgetPresenter = shopWidgetPresenterFactory.Create(generateShopBtnView, navigator);
        }

        public virtual void Present()
        {
            // Passing true always includes subscription offers on this screen, while the popup's
            // flag defaults to false.
            shopWidgetPresenter.Present(ShopLocation.ShopScreen, true);
            // Drawn right away, so the bar shows current values without waiting for an inventory
            // change.
            UpdateStockBar();
            var shopInventoryDisposer = shopInventoryGateway.DoOnInventoryChange(UpdateStockBar);
            // Kept in the disposer so that Hide stops the updates.
            disposer.Add(shopInventoryDisposer);
        }

        public virtual void UpdateStockBar()
        {
            // Gold is read as stock while the four power-ups come from GetCurrencyPowerUp; the
            // view takes them in a different order, extra times first and gold last.
            var gold = shopInventoryGateway.GetStock(Currency.Gold);
            var bombsPowerUp = shopInventoryGateway.GetCurrencyPowerUp(Currency.Bombs);
            var skipsPowerUp = shopInventoryGateway.GetCurrencyPowerUp(Currency.Skips);
            var doubleGuessesPowerUp = shopInventoryGateway.GetCurrencyPowerUp(Currency.DoubleGuesses);
            var extraTimesPowerUp = shopInventoryGateway.GetCurrencyPowerUp(Currency.ExtraTimes);

            shopScreenView.UpdateStockBar(extraTimesPowerUp, bombsPowerUp, skipsPowerUp, doubleGuessesPowerUp, gold);
        }

        public virtual void Hide()
        {
            shopScreenView.Hide();
            disposer.Dispose();
        }

        public Type GetViewType()
        {
            return typeof(UnityShopScreenView);
        }
    }
}
