/*
 * Shows the alerts and confirmations of the account settings screen through a modal widget, with
 * texts looked up by key through the translator. The OK and error labels are translated once in
 * the constructor and reused, while each other text is translated when its dialog opens. Every
 * error alert closes itself through modalWidget.Hide, so callers pass no callback for errors. Only
 * the exit confirmation and the success alert take caller actions.
 */
using System;
using Garvotor.Sylania.PlayerSettings.Core.Actions.Messages;
using Garvotor.Sylania.Shared.UnityDelivery.Modals;
using Garvotor.Translation;

namespace Garvotor.Sylania.PlayerSettings.UnityDelivery.Widgets
{
    public class UserAccountSettingsModal
    {
        private readonly Translator translator;
        private readonly ModalWidget modalWidget;
        /// <summary>
        /// Built once in the constructor, so these labels keep the language that was active then,
        /// while the other texts follow the language active at each call.
        /// </summary>
        private readonly CommonTranslatedWords commonTranslatedWords;

        protected UserAccountSettingsModal()
        {
        }

        public UserAccountSettingsModal(Translator translator, ModalWidget modalWidget)
        {
            this.translator = translator;
            this.modalWidget = modalWidget;
            commonTranslatedWords = new CommonTranslatedWords(Translate("TID_ok"), Translate("TID_cancel"), Translate("TID_error"));
        }

        public virtual void ViewConfirmationToExit(Action onExitAction, Action aCancelAction)
        {
            // The confirm button reads OK and runs onExitAction; the second button reads "no
            // thanks" and runs aCancelAction.
            modalWidget.ShowConfirmation(Translate("TID_attention"), Translate("TID_are_you_sure_save"), commonTranslatedWords.Ok, Translate("TID_no_thanks"), onExitAction, aCancelAction);
        }

        public virtual void ViewSavedSettingsSuccess(Action aOkAction)
        {
            // Shown with an empty title; aOkAction runs when OK is pressed.
            modalWidget.ShowAlert(String.Empty, Translate("TID_update_profile_success"), commonTranslatedWords.Ok, aOkAction);
        }

        /// <summary>
        /// Only EXISTING_USERNAME gets its own message; every other error value falls back to the
        /// generic unknown-error text.
        /// </summary>
        public virtual void ViewSavedSettingsError(Error resultError)
        {
            var translatedError = resultError == Error.EXISTING_USERNAME
                ? Translate("TID_username_already_registered")
                : Translate("TID_unknown_error");
            modalWidget.ShowAlert(commonTranslatedWords.Error, translatedError, commonTranslatedWords.Ok, modalWidget.Hide);
        }

        public virtual void ViewInvalidPasswordLengthError()
        {
            modalWidget.ShowAlert(commonTranslatedWords.Error, Translate("TID_error_password_length"), commonTranslatedWords.Ok, modalWidget.Hide);
        }

        public virtual void ViewPasswordAndRepeatedPasswordNotMatchedError()
        {
            modalWidget.ShowAlert(commonTranslatedWords.Error, Translate("TID_error_passwords_not_match"), commonTranslatedWords.Ok, modalWidget.Hide);
        }

        public virtual void ViewEmptyUserNameError()
        {
            modalWidget.ShowAlert(commonTranslatedWords.Error, Translate("TID_error_username_required"), commonTranslatedWords.Ok, modalWidget.Hide);
        }

        public virtual void ViewInvalidUserNameLengthError()
        {
            modalWidget.ShowAlert(commonTranslatedWords.Error, Translate("TID_username_minimum"), commonTranslatedWords.Ok, modalWidget.Hide);
        }

        public virtual void ViewInvalidUserNameFormatError()
        {
            modalWidget.ShowAlert(commonTranslatedWords.Error, Translate("TID_error_invalid_username_format"), commonTranslatedWords.Ok, modalWidget.Hide);
        }

        private string Translate(string key)
        {
            return translator.Translate(key);
        }

        private class CommonTranslatedWords
        {
            public CommonTranslatedWords(string ok, string cancel, string error)
            {
                Ok = ok;
                Cancel = cancel;
                Error = error;
            }

            public string Ok { get; private set; }

            public string Cancel { get; private set; }

            public string Error { get; private set; }
        }
    }
}
