/*
 * Builds a list of subscription options by instantiating one item prefab under the container for
 * each AddOption call. Initialize must run first, because AddOption hands the stored purchase
 * callback and translator to every new item.
 */
using System;
using Garvotor.Sylania.Shop.Domain;
using Garvotor.Translation;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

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
            // Options are appended in call order and nothing removes earlier ones, so repeated
            // calls keep adding items.
            var subscriptionItem = Instantiate(subscriptionItemPrefab, optionsContainer);
            subscriptionItem.Show(purchaseButtonCallback, productId, price, duration, trialPeriodAvailable, translator);
        }
    }
}
