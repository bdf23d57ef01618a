/*
 * Drives the shop popup. The constructor links the view's close stream to Hide, asks the view to
 * generate its shop content and builds a widget presenter on that content. Present forwards the
 * location and subscription flag to the widget presenter, and GetViewType reports
 * UnityShopPopupView.
 */
using System;
using Garvotor.Sylania.Shared.Presentation;
using Garvotor.Sylania.Shop.UnityDelivery;
using UniRx;

namespace Garvotor.Sylania.Shop.Presentation
{
    public class ShopPopupPresenter : Hideable
    {
        private readonly UnityShopPopupView view;
        private readonly ShopWidgetPresenter shopWidgetPresenter;

        protected ShopPopupPresenter()
        {
        }

        public ShopPopupPresenter(UnityShopPopupView shopPopupView, ShopWidgetPresenterFactory shopWidgetPresenterFactory, ShopNavigator navigator)
        {
            view = shopPopupView;
            // Subscribed in the constructor, so closing the view hides it even if Present was
            // never called.
            view.OnClose.Subscribe((_) => { OnPopupClose(); });
            var generateShopBtn = view.GenerateShop();
            shopWidgetPresenter = shopWidgetPresenterFactory.Create(generateShopBtn, navigator);
        }

        private void OnPopupClose()
        {
            Hide();
        }
        
        public virtual void Present(ShopLocation shopLocation, bool showSubscriptions = false)
        {
            shopWidgetPresenter.Present(shopLocation, showSubscriptions);
        }

        public virtual void Hide()
        {
            view.Hide();
        }

        public Type GetViewType()
        {
            return typeof(UnityShopPopupView);
        }
    }
}
