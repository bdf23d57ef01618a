/*
 * Runs a ticket shop view for one fixed product id. Opening the view stores a success callback and
 * loads that product to show its price and the amount of its first item. Buying shows a loader and
 * runs the purchase; for each result it then stops the loader, logs the result to metrics, and
 * shows a result popup through the navigator. Closing the view only hides it.
 */
using System.Linq;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Shop.Core;
using Garvotor.Sylania.Shop.Core.Actions;
using Garvotor.Sylania.Shop.Core.Domain;
using Garvotor.Sylania.Shop.Domain;
using Garvotor.Sylania.Shop.Presentation;
using UniRx;

namespace Garvotor.Sylania.Shop.Presentation
{
    public class TicketShopPresenter
    {
        /// <summary>
        /// Location reported with every purchase metric from this shop.
        /// </summary>
        private const ShopLocation shopLocation = ShopLocation.Events;
        private const string TicketProductId = "small_tickets";

        private readonly Garvotor.Sylania.Shop.Core.Actions.BuyProduct buyProduct;
        private readonly RetrieveProduct retrieveProduct;
        private readonly LoaderView loaderView;
        private readonly ShopMetrics shopMetrics;
        private readonly ShopNavigator navigator;
        private readonly TicketShopView ticketShopView;

        /// <summary>
        /// Replaced on each opening of the view and invoked only after a successful purchase.
        /// </summary>
        private System.Action onPurchaseSucceed;

        public TicketShopPresenter(
            TicketShopView ticketShopView,
            RetrieveProduct retrieveProduct,
            LoaderView loaderView,
            ShopMetrics shopMetrics,
            ShopNavigator navigator,
            Garvotor.Sylania.Shop.Core.Actions.BuyProduct buyProduct
        ) {
            this.ticketShopView = ticketShopView;
            this.retrieveProduct = retrieveProduct;
            this.loaderView = loaderView;
            this.shopMetrics = shopMetrics;
            this.navigator = navigator;
            this.buyProduct = buyProduct;
            this.ticketShopView.ViewOpened += OnViewOpened;
            this.ticketShopView.BuyTicket += OnBuyTicket;
            this.ticketShopView.ViewClosed += OnViewClosed;
        }

        private void OnViewClosed()
        {
            ticketShopView.Hide();
        }

        private void OnViewOpened(System.Action onPurchaseSucceed) 
        {
            this.onPurchaseSucceed = onPurchaseSucceed;
            
            retrieveProduct.Execute(TicketProductId)
                .Subscribe(ShowProductDetails);
        }

        private void ShowProductDetails(ProductDetails details)
        {
            ticketShopView.SetPrice(details.LocalizedPrice);
            // First() throws InvalidOperationException when the product has no items, and only the
            // first item's amount is shown.
            ticketShopView.SetAmount(details.Items.First().Amount);
        }

        private void OnBuyTicket() {
            StartLoader();
            // The Do steps run in order for each result, so the loader is gone before the metric
            // is logged and the popup appears.
            buyProduct.Execute(TicketProductId)
                .Do(_ => StopLoader())
                .Do(result => LogPurchaseResult(TicketProductId, result))
                .Do(ShowResultPurchasePopup)
                .Subscribe();
        }

        private void ShowResultPurchasePopup(BuyProductResult buyProductResult)
        {
            // A success closes the view once its popup is dismissed, a failure closes it at once
            // behind the error popup, and a cancel shows nothing.
            if (buyProductResult.GetStatus() == BuyProductStatus.SUCCESS)
                navigator.OnPurchaseSuccessful(() => { ticketShopView.Hide(); onPurchaseSucceed(); });
            else if (buyProductResult.GetStatus() == BuyProductStatus.FAIL)
            {
                ticketShopView.Hide();
                // The error text is the enum name of the status, which is "FAIL" in this branch.
                navigator.OnPurchaseError(buyProductResult.GetStatus().ToString());
            }
        }

        private void StartLoader() {
            loaderView.Begin();
        }

        private void StopLoader() {
            loaderView.End();
        }

        private void LogPurchaseResult(string productId, BuyProductResult buyProductResult)
        {
            // The product is fetched again to get its skin and featured flag; success is reported
            // as true only for the SUCCESS status.
            retrieveProduct.Execute(productId)
                .Subscribe(product => shopMetrics.ShopPurchaseProduct(product.Id, product.Skin, product.IsFeatured, shopLocation,
                    buyProductResult.GetStatus() == BuyProductStatus.SUCCESS, "", buyProductResult.GetAnalytics()));
        }
    }
}
