/*
 * Drives the full-screen shop. It opens the dock on its Shop tab, shows the lazily obtained view
 * with its shop widget and keeps the stock bar in step with the inventory. Present subscribes to
 * InventoryHasChanged and hands that subscription to the disposer. Hide disposes it and also hides
 * the view, the widget and the dock. PresentAndPurchase adds a one-frame-delayed purchase on top
 * of Present.
 */
using System;
using Garvotor.Sylania.Dock.Presentation;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Shared.Presentation;
using Garvotor.Sylania.Shop.UnityDelivery;
using Garvotor.Utilities.Rx;
using UniRx;

namespace Garvotor.Sylania.Shop.Presentation
{
    public class ShopScreenPresenter : Hideable
    {
        /// <summary>
        /// Collects the inventory subscriptions made in Present so that Hide can end them. Without
        /// it, each Present would leave another listener refreshing the stock bar.
        /// </summary>
        private readonly Disposer disposer = Disposer.Create();
        private readonly LazyInit<UnityShopScreenView> shopScreenView;
        private readonly ShopWidgetPresenterFactory shopWidgetPresenterFactory;
        private readonly DockWidgetPresenter dockPresenter;
        private readonly InventoryService inventoryService;
        
        private ShopWidgetPresenter shopWidgetPresenter;

        protected ShopScreenPresenter()
        {
        }

        public ShopScreenPresenter(LazyInit<UnityShopScreenView> shopScreenView,
            ShopWidgetPresenterFactory shopWidgetPresenterFactory, DockWidgetPresenter dockPresenter, InventoryService theInventoryService)
        {
            this.shopScreenView = shopScreenView;
            this.shopWidgetPresenterFactory = shopWidgetPresenterFactory;
            this.dockPresenter = dockPresenter;
            inventoryService = theInventoryService;
        }

        private UnityShopScreenView GetView()
        {
            return shopScreenView.Get(view =>
            {
                var widget = view.GenerateShop();
                shopWidgetPresenter = shopWidgetPresenterFactory.Create(widget);
            });
        }

        public virtual void Present()
        {
            dockPresenter.Present(DockLocation.Shop);
            GetView().Show();
            // Passing true shows subscription products on this screen.
            shopWidgetPresenter.Present(ShopLocation.ShopScreen, true);
            // Fills the bar with the current counts right away instead of waiting for an inventory
            // change.
            UpdateStockBar();
            var updateStockOnInventoryChange = inventoryService.InventoryHasChanged.Subscribe(_ => UpdateStockBar());
            disposer.Add(updateStockOnInventoryChange);
        }

        public void PresentAndPurchase(string productId)
        {
            Present();
            // TimerFrame(1) delays the purchase request by one frame, until after the screen and
            // widget have been presented.
            UniRx.Observable.TimerFrame(1).Subscribe(_ => { shopWidgetPresenter.OnPurchase(productId); });
        }

        public virtual void UpdateStockBar()
        {
            var goldCount = inventoryService.Get(Currency.Gold);
            var bombCount = inventoryService.Get(Currency.Bombs);
            var skipCount = inventoryService.Get(Currency.Skips);
            var doubleGuessCount = inventoryService.Get(Currency.DoubleGuesses);
            var extraTimeCount = inventoryService.Get(Currency.ExtraTimes);

            // The argument order differs from the reads above: extra time, bombs, skips, double
            // guesses, then gold. This matches the view's parameter order.
            GetView().UpdateStockBar(extraTimeCount, bombCount, skipCount, doubleGuessCount, goldCount);
        }

        public virtual void Hide()
        {
            // As in the popup, this guard avoids touching shopWidgetPresenter before the view's
            // setup has assigned it.
            if (shopScreenView.IsInstantiated())
            {
                GetView().Hide();
                shopWidgetPresenter.Hide();
            }
            
            dockPresenter.Hide();
            // Disposing ends the inventory subscription made in Present, so the stock bar stops
            // updating while the screen is hidden.
            disposer.Dispose();
        }
        
        public Type GetViewType()
        {
            return typeof(UnityShopScreenView);
        }

    }
}
