/*
 * Presents the shop as a popup whose view is obtained lazily. During setup, the view is wired to
 * close handling and given a shop widget, whose presenter comes from the factory. Present shows
 * the view and then forwards the location and subscription flag to that widget presenter. Closing
 * the popup hides both and emits OnClose.
 */
using System;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Shared.Presentation;
using Garvotor.Sylania.Shop.UnityDelivery;
using UniRx;

namespace Garvotor.Sylania.Shop.Presentation
{
    public class ShopPopupPresenter : Hideable
    {
        private readonly LazyInit<UnityShopPopupView> shopScreenView;
        private readonly ShopWidgetPresenterFactory shopWidgetPresenterFactory;
        private ShopWidgetPresenter shopWidgetPresenter;

        /// <summary>
        /// Emits Unit once each time the view's close fires, after the popup has already hidden
        /// itself.
        /// </summary>
        public readonly ISubject<Unit> OnClose = new Subject<Unit>();

        protected ShopPopupPresenter()
        {
        }

        public ShopPopupPresenter(LazyInit<UnityShopPopupView> shopScreenView,
            ShopWidgetPresenterFactory shopWidgetPresenterFactory)
        {
            this.shopScreenView = shopScreenView;
            this.shopWidgetPresenterFactory = shopWidgetPresenterFactory;
        }

        private UnityShopPopupView GetView()
        {
            // shopWidgetPresenter is assigned only inside this setup callback, so Present calls
            // GetView before using it.
            return shopScreenView.Get(view =>
            {
                view.OnClose.Subscribe(_ => { OnPopupClose(); });
                var widget = view.GenerateShop();
                shopWidgetPresenter = shopWidgetPresenterFactory.Create(widget);
            });
        }

        private void OnPopupClose()
        {
            Hide();
            OnClose.OnNext(Unit.Default);
        }

        public virtual void Present(ShopLocation shopLocation, bool showSubscriptions = false, bool notEnoughGold = true)
        {
            // The notEnoughGold flag goes to the view's Show, and it defaults to true when callers
            // omit it.
            GetView().Show(notEnoughGold);
            shopWidgetPresenter.Present(shopLocation, showSubscriptions);
        }

        public virtual void Hide()
        {
            // Skips all work when the view was never set up, because shopWidgetPresenter is only
            // assigned during that setup.
            if (shopScreenView.IsInstantiated())
            {
                shopWidgetPresenter.Hide();
                GetView().Hide();
            }
        }

        public Type GetViewType()
        {
            return typeof(UnityShopPopupView);
        }
    }
}
