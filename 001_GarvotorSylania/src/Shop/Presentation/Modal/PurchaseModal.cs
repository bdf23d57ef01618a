/*
 * Shows purchase results through a lazily obtained PurchaseModalWidget, with all texts taken from
 * Translator. The OK label is translated once in the constructor and reused by both the success
 * dialog and the error dialog. The widget is fetched through GetModal only when a dialog is shown.
 */
using System;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Translation;

namespace Garvotor.Sylania.Shop.Presentation.Modal
{
    public class PurchaseModal
    {
        private readonly LazyInit<PurchaseModalWidget> popUp;
        /// <summary>
        /// This empty callback is given to the error dialog, so the widget's OK handler always has
        /// something to invoke.
        /// </summary>
        private readonly Action noAction = () => { };
        private readonly Translator translator;
        private readonly string okButtonText;

        protected PurchaseModal()
        {
        }

        public PurchaseModal(LazyInit<PurchaseModalWidget> popUp, Translator translator)
        {
            this.popUp = popUp;
            this.translator = translator;
            okButtonText = this.translator.Translate("TID_continue_");
        }

        public virtual void ShowPurchaseConfirmed(Action onOk)
        {
            var explanation = translator.Translate("TID_purchase_successful");
            GetModal().ShowSuccessful(explanation, okButtonText, onOk);
        }

        public virtual void ShowPurchaseError(string message)
        {
            var explanation = translator.Translate("TID_error_purchase");
            GetModal().ShowError(explanation, okButtonText, noAction);
        }

        private PurchaseModalWidget GetModal()
        {
            return popUp.Get();
        }
    }
}
