/*
 * Shows the confirmation and error dialogs for account linking on a shared ModalWidget, with text
 * from the Translator. The title and button labels are translated once, when the object is built.
 * The body texts are translated each time a dialog opens, with one or two emails inserted by
 * position.
 */
using System;
using Garvotor.Sylania.Authentication.Core;
using Garvotor.Sylania.Authentication.Core.Actions.Messages;
using Garvotor.Sylania.Shared.UnityDelivery.Modals;
using Garvotor.Translation;

namespace Garvotor.Sylania.Authentication.UnityDelivery.Modals
{
    public class LinkedAccountModal
    {
        private readonly Translator translator;
        private readonly ModalWidget modal;
        private readonly string cancelText;
        private readonly string okText;
        private readonly string linkTitle;

        /// <summary>
        /// Keys for the body texts; unlike the cached labels, these are translated each time a
        /// dialog is shown.
        /// </summary>
        private const string AlreadyLinkContent = "TID_facebook_already_link_mail";
        private const string LinkContent = "TID_are_you_sure_to_link";
        private const string ErrorContent = "TID_unknown_error";

        protected LinkedAccountModal()
        {
        }
        
        public LinkedAccountModal(Translator translator, ModalWidget modal)
        {
            this.translator = translator;
            this.modal = modal;
            cancelText = Translate("TID_cancel");
            okText = Translate("TID_ok");
            linkTitle = Translate("TID_link");
        }

        public virtual void ShowAlreadyLinkedConfirmation(SocialAccountLinkInfo linkInfo, PlayerDetails playerDetails, Action link)
        {
            // Inserts the email already linked to the social account and then the player's current
            // email, in that order; reading Value relies on the caller having found the
            // maybe-email present. The cancel action is empty, so only OK calls link.
            modal.ShowConfirmation(linkTitle, 
                translator.TranslateByPosition(AlreadyLinkContent, linkInfo.SocialAccountAlreadyLinkedToEmail.Value, playerDetails.GetEmail()), 
                okText, cancelText, link, () => { });
        }

        public virtual void ShowLinkConfirmation(PlayerDetails playerDetails, Action link)
        {
            modal.ShowConfirmation(linkTitle, 
                translator.TranslateByPosition(LinkContent, playerDetails.GetEmail()),
                okText, cancelText, link, () => { });
        }
        
        public virtual void OnLinkError()
        {
            modal.ShowAlert(linkTitle, Translate(ErrorContent), okText, () => {});
        }
        
        private string Translate(string key)
        {
            return translator.Translate(key);
        }
    }
}
