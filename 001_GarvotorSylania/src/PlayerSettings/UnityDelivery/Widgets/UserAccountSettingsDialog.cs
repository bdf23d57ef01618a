/*
 * Shows the translated modal messages for the account settings screen: an exit confirmation, a
 * save success alert, and error alerts for a failed save and for each username or password
 * validation failure. Most text keys are translated through the injected translator at call time.
 * The OK, cancel and error words are translated once in the constructor and reused. Error alerts
 * close themselves with the widget's Hide, while the confirmation and the success alert hand
 * control back through the caller's actions.
 */
using System;
using Garvotor.Sylania.PlayerSettings.Core.Actions.Messages;
using Garvotor.Sylania.Shared.UnityDelivery.Modals;
using Garvotor.Translation;

namespace Garvotor.Sylania.PlayerSettings.UnityDelivery.Widgets
{
    public class UserAccountSettingsDialog
    {
        private readonly Translator translator;
        private readonly ModalWidget modalWidget;
        private readonly CommonTranslatedWords commonTranslatedWords;

        /// <summary>
        /// Leaves every field null, so only an instance whose virtual methods are overridden can be
        /// used.
        /// </summary>
        protected UserAccountSettingsDialog()
        {
        }


        public UserAccountSettingsDialog(Translator translator, ModalWidget modalWidget)
        {
            this.translator = translator;
            this.modalWidget = modalWidget;
            // Translated once here; unlike the other texts, these labels are not translated again
            // on later calls.
            commonTranslatedWords = new CommonTranslatedWords(Translate("TID_ok"), Translate("TID_cancel"), Translate("TID_error"));
        }
        
        public virtual void ViewConfirmationToExit(Action onExitAction, Action aCancelAction)
        {
            // OK confirms and runs the exit action, and the second button shows the no-thanks text
            // and runs the cancel action.
            modalWidget.ShowConfirmation(
                Translate("TID_attention"), Translate("TID_are_you_sure_save"),
                commonTranslatedWords.Ok, Translate("TID_no_thanks"), onExitAction, aCancelAction);
        }

        public virtual void ViewSavedSettingsSuccess(Action aOkAction)
        {
            // The title is empty, so the alert shows only the success message.
            modalWidget.ShowAlert(string.Empty, Translate("TID_update_profile_success"), commonTranslatedWords.Ok,
                aOkAction);
        }

        public virtual void ViewSavedSettingsError(Error resultError)
        {
            // Only EXISTING_USERNAME gets its own text, and every other error value falls back to
            // the unknown-error message.
            var msg = resultError == Error.EXISTING_USERNAME ? Translate("TID_username_already_registered") : Translate("TID_unknown_error");
            modalWidget.ShowAlert(commonTranslatedWords.Error, msg, commonTranslatedWords.Ok, modalWidget.Hide);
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
        
        private class CommonTranslatedWords {
            public string Ok { get; private set; }
            public string Cancel { get; private set; }
            public string Error { get; private set; }
            
            public CommonTranslatedWords(string ok, string cancel, string error)
            {
                this.Ok = ok;
                this.Cancel = cancel;
                this.Error = error;
            }
        }
    }
}
