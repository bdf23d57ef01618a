/*
 * Runs the head-start pack promo popup: it shows the promo, records metrics, and drives the
 * purchase of the fixed "head_start_pack" product. Present fills the view and reports a missing
 * original price. Purchase starts the loader and subscribes to the buy observable. Each result
 * then ends the loader, is logged with the retrieved product's skin, and is handed to the
 * navigator. Only a non-failed result closes the popup, after the configured products are
 * refreshed.
 */
using System;
using Functional.Maybe;
using UniRx;
using Garvotor.Sylania.Shop.Core;
using Garvotor.Sylania.Shop.Core.Actions;
using Garvotor.Sylania.Shop.Core.Domain;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Shop.Domain;
using Garvotor.Sylania.Shop.Services;
using Garvotor.Sylania.Shop.Presentation;

namespace Garvotor.Sylania.Shop.Promo.Presentation
{
    public class PackPromoPopupPresenter
    {
        private const ShopLocation HeadStartPackPopup = ShopLocation.HeadStartPackPopup;
        /// <summary>
        /// The same product id is used for both buying and looking up the product for analytics, so
        /// both calls refer to the one pack.
        /// </summary>
        private const string HeadStarterPackId = "head_start_pack";

        private readonly PackPromoPopup view;
        private readonly BuyProduct buyProduct;
        private readonly ShopService shopService;
        private readonly ShopMetrics shopMetrics;
        private readonly RetrieveProduct retrieveProduct;
        private readonly IObserver<Exception> errorPublisher;
        private readonly LoaderView loaderView;
        private readonly ShopNavigator navigator;

        public PackPromoPopupPresenter(PackPromoPopup view, BuyProduct buyProduct, ShopService shopService,
            ShopMetrics shopMetrics, RetrieveProduct retrieveProduct, IObserver<Exception> errorPublisher,
            LoaderView loaderView, ShopNavigator navigator)
        {
            this.view = view;
            this.buyProduct = buyProduct;
            this.shopService = shopService;
            this.shopMetrics = shopMetrics;
            this.retrieveProduct = retrieveProduct;
            this.errorPublisher = errorPublisher;
            this.loaderView = loaderView;
            this.navigator = navigator;
        }

        /// <summary>
        /// The view is filled before the show metric is sent, and a missing original price is
        /// reported separately without stopping the popup from showing.
        /// </summary>
        public virtual void Present(PackPromo packPromo)
        {
            view.Show(packPromo);
            shopMetrics.ShowHeadStarterPackPromoPopup();
            SendErrorIfPackPromoDoesNotContainsOriginalPrice(packPromo);
        }

        /// <summary>
        /// Nothing runs until Subscribe at the end of the chain. Each emitted result then passes
        /// through the Do steps in order: the loader is ended before the result is logged and
        /// before the result popup is opened. Errors go to errorPublisher instead of being thrown
        /// here.
        /// </summary>
        public void Purchase()
        {
            StartLoaderView();
            
            buyProduct.Execute(HeadStarterPackId)
                .Do(_ => StopLoaderView())
                .Do(LogPurchaseResult)
                .Do(ShowResultPurchasePopup)
                .PublishError(errorPublisher)
                .Subscribe();
        }

        /// <summary>
        /// An absent OriginalPrice is only reported to metrics; the view handles hiding the price
        /// text on its own.
        /// </summary>
        private void SendErrorIfPackPromoDoesNotContainsOriginalPrice(PackPromo packPromo)
        {
            packPromo.OriginalPrice.ToMaybe().DoWhenAbsent(() => shopMetrics.ErrorWhenCalculationOriginalPrice(packPromo));
        }

        /// <summary>
        /// Runs a second lookup for the product, so the purchase metric is sent only when that
        /// lookup emits. It pairs the product's skin with the analytics carried by the buy result.
        /// </summary>
        private void LogPurchaseResult(BuyProductResult buyProductResult)
        {
            retrieveProduct.Execute(HeadStarterPackId)
                .Subscribe(product =>
                {
                    shopMetrics.ShopPurchaseProduct(ShopLocation.HeadStartPackPopup, product.Skin,
                        buyProductResult.GetAnalytics());
                });
        }

        /// <summary>
        /// On FAIL the navigator gets a no-op callback, so the popup stays open. For any other
        /// status the callback closes it through ClosePopup.
        /// </summary>
        private void ShowResultPurchasePopup(BuyProductResult buyProductResult)
        {
            if (buyProductResult.GetStatus() == BuyProductStatus.FAIL)
            {
                navigator.OnPurchaseCompleted(buyProductResult, () => { }, HeadStartPackPopup);
            }
            else
            {
                navigator.OnPurchaseCompleted(buyProductResult, ClosePopup, HeadStartPackPopup);
            }
        }

        /// <summary>
        /// The view is hidden only after RefreshConfiguredProducts emits. If the refresh never
        /// emits, the popup stays visible.
        /// </summary>
        private void ClosePopup()
        {
            shopService.RefreshConfiguredProducts()
                .Subscribe(_ => { view.Hide(); });
        }

        private void StopLoaderView()
        {
            loaderView.End();
        }

        private void StartLoaderView()
        {
            loaderView.Begin();
        }
    }
}
