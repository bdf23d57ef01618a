/*
 * Shows purchase outcomes in a modal widget using translated text. The continue-button label is
 * translated once in the constructor and reused by both dialogs. The success dialog runs the
 * caller's action on OK, while the error dialog's button gets an empty action.
 */
using System;
using Garvotor.Sylania.Shop.Presentation.Modal;
using Garvotor.Translation;
using Garvotor.Sylania.Shop.Services;
using Garvotor.Sylania.Shop.Domain;

namespace Garvotor.Sylania.Shop.Presentation
{
    public class PurchaseModalPresenter
    {
        private readonly PurchaseModalWidget popUp;
        private readonly Translator translator;
        /// <summary>
        /// Shared empty action for the error dialog, so its button runs nothing beyond the widget's
        /// own handling.
        /// </summary>
        private readonly Action noAction = () => { };
        private readonly string okButtonText;

        protected PurchaseModalPresenter()
        {
        }

        public PurchaseModalPresenter(PurchaseModalWidget popUp, Translator translator)
        {
            this.popUp = popUp;
            this.translator = translator;
            okButtonText = this.translator.Translate("TID_continue_");
        }
        
        public virtual void PresentPurchaseConfirmed(Action onOk)
        {
            var confirmationMessage = translator.Translate("TID_purchase_successful");
            popUp.ShowSuccessful(confirmationMessage, okButtonText, onOk);
        }

        public virtual void PresentPurchaseError(string message)
        {
            var errorMessage = translator.Translate("TID_error_purchase");
            popUp.ShowError(errorMessage, okButtonText, noAction);
        }
    }
}
