/*
 * Wraps the shared modal widget to show two translated confirmation prompts, one for logout and
 * one for having to set a password, each with translated OK and cancel labels, and passes the
 * caller's callbacks straight through.
 */
using System;
using Garvotor.Sylania.Shared.UnityDelivery.Modals;
using Garvotor.Translation;

namespace Garvotor.Sylania.PlayerSettings.UnityDelivery.Widgets
{
    public class SettingsDialog
    {
        private readonly ModalWidget modal;
        private readonly Translator translator;
        
        /// <summary>
        /// Leaves the widget and translator null, so an instance built this way can only be used
        /// where the virtual methods are overridden.
        /// </summary>
        protected SettingsDialog()
        {
        }

        public SettingsDialog(ModalWidget modalWidget, Translator translator)
        {
            modal = modalWidget;
            this.translator = translator;
        }
        
        public virtual void ShowLogoutConfirmation(Action onOk, Action onCancel)
        {
            modal.ShowConfirmation(Translate("TID_attention"), Translate("TID_confirm_exit_app"),
                Translate("TID_ok"), Translate("TID_cancel"), onOk, onCancel);
        }

        public virtual void ShowSetPassword(Action onOk, Action onCancel)
        {
            modal.ShowConfirmation(Translate("TID_must_set_pass_title"), Translate("TID_must_set_pass_desc"), Translate("TID_ok"), Translate("TID_cancel"), onOk, onCancel);
        }
        
        private string Translate(string key)
        {
            return translator.Translate(key);
        }
    }
}
