/*
 * Shows the alerts and confirmations for registration and password reset on a ModalWidget, with
 * text from the Translator. The error title and OK label are translated once in the constructor,
 * while every other text is translated when its dialog opens. Dialogs with no follow-up pass
 * DoNothing as their callback; the new-account confirmation and the two password alerts pass the
 * caller's action to the widget instead.
 */
using System;
using Garvotor.Sylania.Authentication.Core;
using Garvotor.Sylania.Shared.UnityDelivery.Modals;
using Garvotor.Translation;

namespace Garvotor.Sylania.Authentication.UnityDelivery.Modals
{
    public class RegistrationModal
    {
        private readonly ModalWidget popUp;
        private readonly Translator translator;
        /// <summary>
        /// These fields hold translated text, fixed once in the constructor.
        /// </summary>
        private readonly string errorTitle;
        private readonly string errorOkButton;

        protected RegistrationModal()
        {
        }

        public RegistrationModal(ModalWidget popUp, Translator translator)
        {
            this.popUp = popUp;
            this.translator = translator;
            errorTitle = Translate("TID_error");
            errorOkButton = Translate("TID_ok");
        }

        public virtual void ShowUnexpectedAuthenticationErrorAlert()
        {
            popUp.ShowAlert(errorTitle, Translate("TID_unknown_error"), errorOkButton, DoNothing);
        }

        public virtual void ShowInvalidEmailFormatAlert()
        {
            popUp.ShowAlert(errorTitle, Translate("TID_email_typo_title"), errorOkButton, DoNothing);
        }

        public virtual void ShowInvalidPasswordAlert()
        {
            popUp.ShowAlert(errorTitle, Translate("TID_error_invalid_password"), errorOkButton, DoNothing);
        }

        /// <summary>
        /// OnOk runs only when the create button is pressed; cancel runs DoNothing.
        /// </summary>
        public virtual void ShowRegisterNewUserConfirmation(Action OnOk)
        {
            popUp.ShowConfirmation(Translate("TID_create_new_account"), 
                Translate("TID_dialog_new_account"), 
                Translate("TID_create"), 
                Translate("TID_cancel"),
                OnOk, DoNothing);
        }

        public virtual void Hide()
        {
            popUp.Hide();
        }
        
        public virtual void ShowResetPasswordWasSent(Action OnOk)
        {
            // Reuses the cached OK label even though this alert reports success, and hands OnOk to
            // the widget as the alert's action.
            popUp.ShowAlert(Translate("TID_password_sent"), Translate("TID_recover_password_success"), errorOkButton, OnOk);
        }

        /// <summary>
        /// Shared empty callback, so alerts that need no follow-up still give the widget an action
        /// to run.
        /// </summary>
        private static void DoNothing()
        {
        }
        
        private string Translate(string key)
        {
            return translator.Translate(key);
        }

        public virtual void ShowInvalidResetPassword(Action OnOk)
        {
            popUp.ShowAlert(errorTitle, Translate("TID_password_reseted_recently"), errorOkButton, OnOk);
        }
    }
}
