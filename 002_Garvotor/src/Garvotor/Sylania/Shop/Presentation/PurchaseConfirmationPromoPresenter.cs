/*
 * Shows one promo product in a confirmation popup and buys it when the popup raises OnPurchase.
 * Present must run before any purchase, because it stores the product and referral location that
 * both the purchase and the metrics log read. A purchase shows the loader and runs BuyProduct.
 * Each result is then logged to analytics, the loader is ended, and the result goes to the
 * navigator with the action a click on the result popup should perform.
 */
using Garvotor.Sylania.Shop.Core;
using Garvotor.Sylania.Shop.Core.Actions;
using Garvotor.Sylania.Shop.Core.Domain;
using Garvotor.Sylania.Shop.Domain;
using Garvotor.Sylania.Shop.Presentation.Modal;
using Garvotor.Sylania.Loader.UnityDelivery;
using UniRx;

namespace Garvotor.Sylania.Shop.Presentation
{
    public class PurchaseConfirmationPromoPresenter
    {
        private readonly PurchaseConfirmationPromoPopup view;
        private readonly LoaderView loader;
        private readonly BuyProduct buyProduct;
        private readonly ShopMetrics shopMetrics;
        private readonly ShopNavigator shopNavigator;
        private ProductDetails product;
        private ShopLocation referral;
        private readonly System.Action NoAction = () =>
        {
        };

        public PurchaseConfirmationPromoPresenter(PurchaseConfirmationPromoPopup view, LoaderView loader, BuyProduct buyProduct, ShopMetrics shopMetrics, ShopNavigator shopNavigator)
        {
            this.view = view;
            this.loader = loader;
            this.buyProduct = buyProduct;
            this.shopMetrics = shopMetrics;
            this.shopNavigator = shopNavigator;
            // Each OnPurchase event from the view buys the product most recently passed to
            // Present.
            this.view.OnPurchase += OnPurchase;
        }

        public virtual void Present(ProductDetails productDetails, ShopLocation shopLocation)
        {
            product = productDetails;
            referral = shopLocation;
            shopMetrics.OnNavPurchaseCompleted(product.Id);
            view.ShowProduct(productDetails);
        }

        public void OnPurchase()
        {
            loader.Begin();
            // For each result the order is log, end the loader, then navigate, so the loader is
            // closed before the result popup is opened.
            buyProduct.Execute(product.Id)
                .Do(LogPurchase)
                .Do(_ => loader.End())
                .Subscribe(ShowPurchaseConfirmationPopup);
        }

        private void ShowPurchaseConfirmationPopup(BuyProductResult buyProductResult)
        {
            shopNavigator.OnPurchaseCompleted(buyProductResult, ClickActionFor(buyProductResult), referral);
        }

        private System.Action ClickActionFor(BuyProductResult buyProductResult)
        {
            // On FAIL the click does nothing and the promo popup stays open. Any other status
            // makes the click hide it.
            return buyProductResult.GetStatus() == BuyProductStatus.FAIL ? NoAction : view.Hide;
        }

        private void LogPurchase(BuyProductResult buyProductResult)
        {
            shopMetrics.ShopPurchaseProduct(referral, product.Skin, buyProductResult.GetAnalytics());
        }
    }
}
