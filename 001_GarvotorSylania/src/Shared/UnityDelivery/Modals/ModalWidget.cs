/*
 * A single pop-up reused for alerts and confirmations: each Show sets the texts and the two
 * actions and activates the object, and either button, or the back action, hides it before running
 * its action.
 */
using System;
using Garvotor.Sylania.Utils;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.Shared.UnityDelivery.Modals
{
    /// <summary>
    /// The general pop-up: an alert with one button or a confirmation with two.
    /// </summary>
    public class ModalWidget : MonoBehaviour, BackAble
    {
        [SerializeField] private TextMeshProUGUI title;
        [SerializeField] private TextMeshProUGUI text;
        [SerializeField] private Button okButton;
        [SerializeField] private TextMeshProUGUI okButtonText;
        [SerializeField] private Button cancelButton;
        [SerializeField] private TextMeshProUGUI cancelButtonText;

        /// <summary>
        /// Empty defaults let a click before any Show run without error.
        /// </summary>
        private Action okAction = () => { };
        private Action cancelAction = () => { };

        void Awake()
        {
            okButton.onClick.AddListener(OnOkClick);
            cancelButton.onClick.AddListener(OnCancelClick);
            // The widget starts hidden until an alert or confirmation is shown.
            Hide();
        }

        public void ShowAlert(string aTitle, string aText, string anOkText, Action anOkAction)
        {
            // The ok action doubles as the cancel action, so going back from an alert runs the
            // same action as its button.
            Show(aTitle, aText, anOkText, anOkAction, anOkAction);
            cancelButton.gameObject.SetActive(false);
        }

        public void ShowConfirmation(string aTitle, string aText, string anOkText, string aCancelText,
            Action anOkAction, Action aCancelAction)
        {
            Show(aTitle, aText, anOkText, anOkAction, aCancelAction);
            cancelButtonText.text = aCancelText;
            cancelButton.gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void OnBack()
        {
            OnCancelClick();
        }

        private void Show(string aTitle, string aText, string anOkText, Action anOkAction, Action aCancelAction)
        {
            title.text = aTitle;
            text.text = aText;
            okButtonText.text = anOkText;
            okAction = anOkAction;
            cancelAction = aCancelAction;
            gameObject.SetActive(true);
        }

        private void OnOkClick()
        {
            // Hiding first lets the action open another pop-up on this same widget without it
            // being hidden right after.
            Hide();
            okAction();
        }

        private void OnCancelClick()
        {
            Hide();
            cancelAction();
        }
    }
}
