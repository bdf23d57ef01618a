/*
 * Fills one subscription option. It wires the purchase button, sets the price and a duration label
 * pluralized by the duration amount, and optionally shows a trial message. The trial block is
 * skipped entirely when its root object is not assigned.
 */
using System;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Shop.Domain;
using UnityEngine;
using UnityEngine.UI;
using Garvotor.Translation;
using JetBrains.Annotations;
using Garvotor.UnityTranslationClient;
using TMPro;

namespace Garvotor.Sylania.Shop.UnityDelivery
{
    public class ShopSubscriptionItem : MonoBehaviour
    {
        [SerializeField] private Button purchaseButton;
        [SerializeField] private TextMeshProUGUI priceText;
        [SerializeField] private TextMeshProUGUI subscriptionTime;
        [CanBeNull]
        [SerializeField] private GameObject trialPeriodMessage;
        [CanBeNull]
        [SerializeField] private TextMeshProUGUI trialPeriodMessageText;
        [CanBeNull]
        [SerializeField] private ParameterizedLocalizedTextMeshPro trialPeriodDisclaimerText;

        /// <summary>
        /// Translation keys passed to TranslateSingularOrPlural, which picks a form from the count
        /// given.
        /// </summary>
        private const string DurationTid = "TID_months_duration";        
        private const string FreeTrialTid = "TID_subscription_trial";
        
        public void Show(Action<string> onPurchase, string productId, string price, SubscriptionDuration duration,
            bool trialPeriodAvailable, Translator translator)
        {
            purchaseButton.onClick.AddListener(() => { onPurchase(productId);});
            priceText.text = price;
            subscriptionTime.text = translator.TranslateSingularOrPlural(DurationTid, duration.Amount);
            
            SetFreeTrialMessageIfAvailable(trialPeriodAvailable, translator, price);
        }

        private void SetFreeTrialMessageIfAvailable(bool trialPeriodAvailable, Translator translator, string price)
        {
            // Only the root object is checked, so a prefab that assigns it must also assign both
            // text fields used below.
            if (trialPeriodMessage == null)
                return;

            // The texts are filled even when the message is hidden because no trial is available.
            trialPeriodMessage.SetActive(trialPeriodAvailable);
            // The count is a fixed 7 here, not taken from the product or the duration.
            trialPeriodMessageText.text = translator.TranslateSingularOrPlural(FreeTrialTid, 7);
            // The price is inserted as the disclaimer's positional parameter.
            trialPeriodDisclaimerText.RefreshByPosition(price);
        }
    }
}
