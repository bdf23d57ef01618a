/*
 * Lays out a subscription disclaimer in one of two modes. One is the Android text alone; the other
 * is an iOS text that switches between a truncated view with a cover image and a full view with
 * terms, privacy and link controls. Awake always starts in the Android mode, and every mode change
 * forces an immediate layout rebuild so the vertical layout resizes within the same frame.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.Shop.UnityDelivery
{
    public class SubscriptionDisclaimer : MonoBehaviour
    {
        [SerializeField] private VerticalLayoutGroup layoutGroup;
        [SerializeField] private Button showAllDisclaimerButton;
        [SerializeField] private TextMeshProUGUI androidDisclaimer;
        [SerializeField] private TextMeshProUGUI iosDisclaimerTruncatedText;
        [SerializeField] private TextMeshProUGUI iosDisclaimerText;
        [SerializeField] private GameObject iosDisclaimerLinks;
        [SerializeField] private Button termsAndConditionsButton;
        [SerializeField] private Button privacyPolicyButton;
        [SerializeField] private Image coverBottomImage;
        [SerializeField] private bool iosDisclaimerStartsVisible;
        [SerializeField] private LayoutElement elementToExpand;
        
        void Awake()
        {
            ShowForAndroid();
        }

        private void ToggleCompleteDisclaimerForIos(bool isActive)
        {
            // Replacing the listener each time makes the button flip state: the new listener
            // captures the opposite value, so after expanding, the next click collapses.
            showAllDisclaimerButton.onClick.RemoveAllListeners();
            showAllDisclaimerButton.onClick.AddListener(() => ToggleCompleteDisclaimerForIos(!isActive));
            androidDisclaimer.gameObject.SetActive(false);
            iosDisclaimerTruncatedText.gameObject.SetActive(!isActive);
            coverBottomImage.gameObject.SetActive(!isActive);
            termsAndConditionsButton.gameObject.SetActive(isActive);
            privacyPolicyButton.gameObject.SetActive(isActive);
            iosDisclaimerText.gameObject.SetActive(isActive);
            iosDisclaimerLinks.SetActive(isActive);
            // Without the forced rebuild the layout group would resize only on the next layout
            // pass.
            LayoutRebuilder.ForceRebuildLayoutImmediate(layoutGroup.GetComponent<RectTransform>());
        }

        private void ShowForAndroid()
        {
            androidDisclaimer.gameObject.SetActive(true);
            termsAndConditionsButton.gameObject.SetActive(false);
            privacyPolicyButton.gameObject.SetActive(false);
            iosDisclaimerTruncatedText.gameObject.SetActive(false);
            coverBottomImage.gameObject.SetActive(false);
            iosDisclaimerText.gameObject.SetActive(false);
            iosDisclaimerLinks.SetActive(false);
            // The Android mode hides every iOS element, including the cover image and the link
            // controls.
            LayoutRebuilder.ForceRebuildLayoutImmediate(layoutGroup.GetComponent<RectTransform>());
        }
    }
}
