using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Garvotor.Sylania.Shop.UnityDelivery
{
    /// <summary>
    /// Switches between a short Android disclaimer and an expandable iOS one with links.
    /// </summary>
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
        
        /// <summary>
        /// Starts in the iOS layout on iOS builds and in the Android layout otherwise.
        /// </summary>
        private void Awake()
        {
#if UNITY_IOS
            ToggleCompleteDisclaimerForIos(iosDisclaimerStartsVisible);
#else
            ShowForAndroid();
#endif
        }
        
        /// <summary>
        /// Each call rewires the button to the opposite state, so repeated taps alternate between
        /// truncated and full text.
        /// </summary>
        private void ToggleCompleteDisclaimerForIos(bool isActive)
        {
            // Old listeners are cleared first, or taps would run every earlier toggle too.
            showAllDisclaimerButton.onClick.RemoveAllListeners();
            showAllDisclaimerButton.onClick.AddListener(() => ToggleCompleteDisclaimerForIos(!isActive));
            
            androidDisclaimer.gameObject.SetActive(false);
            
            iosDisclaimerTruncatedText.gameObject.SetActive(!isActive);
            // The cover image and the truncated text are shown together as the collapsed view.
            coverBottomImage.gameObject.SetActive(!isActive);
            termsAndConditionsButton.gameObject.SetActive(isActive);
            privacyPolicyButton.gameObject.SetActive(isActive);
            iosDisclaimerText.gameObject.SetActive(isActive);
            iosDisclaimerLinks.SetActive(isActive);
            
            // Rebuilt right away so the layout matches the toggled elements within the same frame.
            LayoutRebuilder.ForceRebuildLayoutImmediate(layoutGroup.GetComponent<RectTransform>());
        }

        /// <summary>
        /// Hides every iOS element, including the links, so only the Android text remains.
        /// </summary>
        private void ShowForAndroid()
        {
            androidDisclaimer.gameObject.SetActive(true);
            termsAndConditionsButton.gameObject.SetActive(false);
            privacyPolicyButton.gameObject.SetActive(false);
            iosDisclaimerTruncatedText.gameObject.SetActive(false);
            coverBottomImage.gameObject.SetActive(false);
            iosDisclaimerText.gameObject.SetActive(false);
            iosDisclaimerLinks.SetActive(false);
            
            LayoutRebuilder.ForceRebuildLayoutImmediate(layoutGroup.GetComponent<RectTransform>());
        }
    }
}
