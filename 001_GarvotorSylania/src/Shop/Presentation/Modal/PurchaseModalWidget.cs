/*
 * A single modal view switches between a success layout and an error layout. Each Show method
 * fills the text and OK label, stores the callback, swaps the active image and activates the
 * GameObject. Pressing OK runs the stored callback and then hides the modal, and the back action
 * goes through the same button.
 */
using Garvotor.Sylania.Utils;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.Shop.Presentation.Modal
{
    public class PurchaseModalWidget : MonoBehaviour, BackAble
    {
        [SerializeField] private TextMeshProUGUI text;
        [SerializeField] private Button okButton;
        [SerializeField] private TextMeshProUGUI okButtonText;
        [SerializeField] private GameObject successfulImage;
        [SerializeField] private GameObject errorImage;
        private System.Action okAction;

        private void Awake()
        {
            // Starts hidden. The listener is registered only once here, so repeated Show calls
            // just replace okAction instead of stacking listeners.
            Hide();
            okButton.onClick.AddListener(OnOkClick);
        }

        public virtual void ShowSuccessful(string anExplanation, string anOkText, System.Action anOkAction)
        {
            text.text = anExplanation;
            okButtonText.text = anOkText;
            okAction = anOkAction;

            errorImage.SetActive(false);
            successfulImage.SetActive(true);
            gameObject.SetActive(true);
        }

        public virtual void ShowError(string anExplanation, string anOkText, System.Action anOkAction)
        {
            text.text = anExplanation;
            okButtonText.text = anOkText;
            okAction = anOkAction;

            errorImage.SetActive(true);
            successfulImage.SetActive(false);
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        private void OnOkClick()
        {
            // The callback runs before Hide, and okAction must have been set by a Show call before
            // the first click.
            okAction.Invoke();
            Hide();
        }

        public void OnBack()
        {
            okButton.SimulateClick();
        }
    }
}
