/*
 * A one-button alert dialog. Awake hides it and wires the OK button. Show sets the texts, or keeps
 * the current ones, and stores a callback. Clicking OK or pressing back hides the dialog and then
 * runs that callback.
 */
using System;
using Garvotor.Sylania.Utils;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.Shared.UnityDelivery.Modals
{
    public class AlertModalWidget : MonoBehaviour, BackAble
    {
        [SerializeField] private TextMeshProUGUI title;
        [SerializeField] private TextMeshProUGUI text;
        [SerializeField] private Button okButton;
        [SerializeField] private TextMeshProUGUI okButtonText;

        /// <summary>
        /// Each Show call replaces this, so only the most recent callback runs.
        /// </summary>
        private Action okAction;

        void Awake()
        {
            Hide();
            okButton.onClick.AddListener(OnOkClick);
        }

        public void Show(string aTitle, string anExplanation, string anOkText, Action anOkAction)
        {
            title.text = aTitle;
            text.text = anExplanation;
            okButtonText.text = anOkText;
            okAction = anOkAction;
            gameObject.SetActive(true);
        }

        /// <summary>
        /// Leaves the title, explanation and button text as they already are, whether set in the
        /// scene or by an earlier Show.
        /// </summary>
        public void Show(Action anOkAction)
        {
            okAction = anOkAction;
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        private void OnOkClick()
        {
            // Hiding before the callback means a callback that calls Show again leaves the dialog
            // visible.
            Hide();
            okAction();
        }

        public void OnBack()
        {
            // Back is routed through the OK button, so it follows the same path as a click.
            okButton.SimulateClick();
        }
    }
}
