/*
 * Renders one subscription option by wiring purchase to the product id, showing the price, and
 * translating a duration label whose singular or plural form follows the duration amount. The
 * free-trial block is optional, and when its root object is unassigned the trial texts are left
 * untouched.
 */
using System;
using Garvotor.Sylania.DevelopmentTools;
using Garvotor.Sylania.Shop.Domain;
using Garvotor.Translation;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.Shop.UnityDelivery
{
    public class ShopSubscriptionItem : MonoBehaviour
    {
        [SerializeField] private Button purchaseButton;
        [SerializeField] private TextMeshProUGUI priceText;
        [SerializeField] private TextMeshProUGUI subscriptionTime;
        [CanBeNull] [SerializeField] private GameObject trialPeriodMessage;
        [CanBeNull] [SerializeField] private TextMeshProUGUI trialPeriodMessageText;
        [CanBeNull] [SerializeField] private UnityTranslationClient.ParameterizedLocalizedTextMeshPro trialPeriodDisclaimerText;

        private const string DurationTid = "TID_months_duration";
        private const string FreeTrialTid = "TID_subscription_trial";
        
        public void Show(Action<string> onPurchase, string productId, string price, SubscriptionDuration duration, bool trialPeriodAvailable, Translator translator)
        {
            purchaseButton.onClick.AddListener(() => onPurchase(productId));
            
            priceText.text = price;
            // For example, an amount of 1 selects the singular form and 6 the plural.
            subscriptionTime.text = translator.TranslateSingularOrPlural(DurationTid, duration.Amount);
            SetFreeTrialMessageIfAvailable(trialPeriodAvailable, translator, price);
        }

        private void SetFreeTrialMessageIfAvailable(bool trialPeriodAvailable, Translator translator, string price)
        {
            // Only the message root is checked; when it is assigned, the trial text and disclaimer
            // fields are used without checks.
            if (trialPeriodMessage == null)
            {
                return;
            }
            
            trialPeriodMessage.SetActive(trialPeriodAvailable);
            // The trial text is translated with a fixed count of 7, and the disclaimer gets the
            // price, even when the trial message is hidden.
            trialPeriodMessageText.text = translator.TranslateSingularOrPlural(FreeTrialTid, 7);
            trialPeriodDisclaimerText.RefreshByPosition(price);
        }
    }
}
