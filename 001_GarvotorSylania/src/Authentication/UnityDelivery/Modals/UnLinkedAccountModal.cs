/*
 * Shows the unlink confirmation and the unlink error dialog on a ModalWidget. Unlike the linking
 * modal, it caches no text: every key is translated each time a dialog opens.
 */
using System;
using Garvotor.Sylania.Shared.UnityDelivery.Modals;
using Garvotor.Translation;

namespace Garvotor.Sylania.Authentication.UnityDelivery.Modals
{
    public class UnLinkedAccountModal
    {
        private readonly Translator translator;
        private readonly ModalWidget modal;

        /// <summary>
        /// Keys for the title, body, buttons and error text of both dialogs.
        /// </summary>
        private const string LinkTitle = "TID_unlink";
        private const string LinkContent = "TID_dialog_fb_unlink";
        private const string Cancel = "TID_cancel";
        private const string Ok = "TID_ok";
        private const string ErrorContent = "TID_unknown_error";

        protected UnLinkedAccountModal()
        {
        }
        
        public UnLinkedAccountModal(Translator translator, ModalWidget modal)
        {
            this.translator = translator;
            this.modal = modal;
        }
        
        /// <summary>
        /// Only the confirm button runs unlink; cancelling runs an empty action.
        /// </summary>
        public virtual void ShowUnlinkConfirmation(Action unlink)
        {
            modal.ShowConfirmation(Translate(LinkTitle), Translate(LinkContent), 
                Translate(Ok), Translate(Cancel), unlink, () => { });
        }
        
        public virtual void ShowUnlinkError()
        {
            modal.ShowAlert(Translate(LinkTitle), Translate(ErrorContent), Translate(Ok), () => { });
        }
        
        private string Translate(string key)
        {
            return translator.Translate(key);
        }
    }
}
