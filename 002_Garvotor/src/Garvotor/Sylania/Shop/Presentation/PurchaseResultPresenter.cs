/*
 * Shows a purchase outcome in a result widget, using texts translated once at construction. A
 * cancelled purchase returns early, with no metric and no widget. Any other status records a
 * completed purchase. SUCCESS then shows the success text, and every other status shows the error
 * text, both with the same continue label.
 */
using Garvotor.Sylania.Shop.Core;
using Garvotor.Sylania.Shop.Core.Domain;
using Garvotor.Sylania.Shop.Presentation.Modal;
using Garvotor.Translation;

namespace Garvotor.Sylania.Shop.Presentation
{
    public class PurchaseResultPresenter
    {
        private readonly PurchaseResultWidget view;
        private readonly Translator translator;
        private readonly ShopMetrics shopMetrics;
        private readonly string okButtonText;
        private readonly string successFulText;
        private readonly string failedText;

        protected PurchaseResultPresenter()
        {
        }

        public PurchaseResultPresenter(
            PurchaseResultWidget view,
            Translator translator,
            ShopMetrics shopMetrics)
        {
            this.view = view;
            this.translator = translator;
            this.shopMetrics = shopMetrics;
            // Texts are resolved once here, so later translation changes do not reach this
            // presenter.
            okButtonText = this.translator.Translate("TID_continue_");
            successFulText = this.translator.Translate("TID_purchase_successful");
            failedText = this.translator.Translate("TID_error_purchase");
        }

        public virtual void Present(BuyProductResult buyProductResult)
        {
            // Cancellation is checked before the metric, so a cancelled purchase is never counted
            // as completed.
            if (isPurchaseCanceled(buyProductResult))
                return;
            
            shopMetrics.OnNavPurchaseCompleted();

            if (isPurchasedSuccessful(buyProductResult))
                view.ShowSuccessful(successFulText, okButtonText);
            else
                view.ShowError(failedText, okButtonText);
        }

        private bool isPurchaseCanceled(BuyProductResult buyProductResult)
        {
            return buyProductResult.GetStatus() == BuyProductStatus.CANCELLED;
        }

        private bool isPurchasedSuccessful(BuyProductResult buyProductResult)
        {
            return buyProductResult.GetStatus() == BuyProductStatus.SUCCESS;
        }
    }
}
