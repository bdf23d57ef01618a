/*
 * Holds the purchase callback and translator given by Initialize. Each AddOption instantiates one
 * subscription item under the options container and shows it with those stored values. Initialize
 * must run before AddOption, or each item receives null for both.
 */
using System;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Shop.Domain;
using Garvotor.Sylania.Shop.UnityDelivery;
using Functional.Maybe;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;
using Garvotor.Translation;
using TMPro;

namespace Garvotor.Sylania.Shop.UnityDelivery
{
    public class ShopSubscriptionProductWidget : MonoBehaviour
    {
        [SerializeField] private Transform optionsContainer;
        [SerializeField] private ShopSubscriptionItem subscriptionItemPrefab;
        
        private Action<string> purchaseButtonCallback;
        private Translator translator;

        public void Initialize(Action<string> onPurchase, Translator theTranslator)
        {
            translator = theTranslator;
            purchaseButtonCallback = onPurchase;
        }
        
        public void AddOption(string productId, string price, SubscriptionDuration duration, bool trialPeriodAvailable)
        {
            // Each call adds a new instance; existing options are never removed or reused.
            var item = Instantiate(subscriptionItemPrefab, optionsContainer);
            item.Show(purchaseButtonCallback, productId, price, duration, trialPeriodAvailable, translator);
        }
    }
}
