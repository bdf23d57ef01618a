/*
 * Unity widget listing subscription options. It gets its presenter in Awake, presents on every
 * enable, and destroys the created items on disable. Show and Hide only toggle an inner container,
 * so they never trigger the enable and disable callbacks. Each AddItem instantiates one option
 * under optionsContainer using the translator from SetUp.
 */
using System;
using System.Collections.Generic;
using Garvotor.Sylania.Shop.Domain;
using Garvotor.Sylania.Shop.Presentation;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UnityEngine.Events;
using Garvotor.Translation;

namespace Garvotor.Sylania.Shop.UnityDelivery {
    public class UnityShopSubscriptionsWidget : MonoBehaviour, ShopSubscriptionsWidget
    {
        [SerializeField] Transform optionsContainer;
        [SerializeField] ShopSubscriptionItem subscriptionItemPrefab;
        [SerializeField] UnityShop shop;
        [SerializeField] GameObject container;
        public event Action<String> OnPurchase;

        private Translator translator;

        private ShopSubscriptionsWidgetPresenter shopSubscriptionsWidgetPresenter;
        readonly List<GameObject> products = new List<GameObject>();

        void Awake()
        {
            shopSubscriptionsWidgetPresenter =
                Garvotor.Sylania.Shop.Infrastructure.Provider.ShopPresenterProvider.ProvideShopSubscriptionsWidgetPresenter(this, shop);
        }

        private void OnEnable()
        {
            shopSubscriptionsWidgetPresenter.Present();
        }

        private void OnDisable()
        {
            Reset();
        }

        /// <summary>
        /// Virtual so subclasses can change what a reset clears. Here it only destroys the
        /// subscription items.
        /// </summary>
        public virtual void Reset()
        {
            ResetVipSubscriptionProduct();
        }

        void ResetVipSubscriptionProduct()
        {
            products.ForEach(Destroy);
            products.Clear();
        }

        public void SetUp(Translator theTranslator)
        {
            translator = theTranslator;
        }

        public void Hide()
        {
            container.SetActive(false);
        }

        public void Show()
        {
            container.SetActive(true);
        }

        /// <summary>
        /// The item gets the current OnPurchase delegate and the translator set by SetUp. It is
        /// tracked so the next reset destroys it.
        /// </summary>
        public void AddItem(string productId, string price, SubscriptionDuration duration, bool trialPeriodAvailable)
        {
            ShopSubscriptionItem item = Instantiate(subscriptionItemPrefab, optionsContainer);
            item.Show(OnPurchase, productId, price, duration, trialPeriodAvailable, translator);
            products.Add(item.gameObject);
        }
    }
}
