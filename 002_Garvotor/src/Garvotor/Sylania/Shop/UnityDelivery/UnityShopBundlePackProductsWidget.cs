/*
 * Unity widget that builds the shop's bundle offers from three prefabs: standard, special and VIP.
 * It gets its presenter in Awake, and each OnEnable asks the presenter to present, which calls
 * back into the Display methods. Each Display call instantiates a bundle under this transform,
 * keeps it in products, and then activates it. OnDisable destroys and clears all of them, so
 * enabling again rebuilds the list without duplicates. SetUp must supply the translator before any
 * bundle is generated, because names are translated during generation.
 */
using System;
using System.Collections.Generic;
using Garvotor.Sylania.Shop.Domain;
using Garvotor.Sylania.Shop.Presentation;
using UnityEngine.UI;
using UniRx;
using UnityEngine.Events;
using Garvotor.Translation;
using Functional.Maybe;
using UnityEngine;

namespace Garvotor.Sylania.Shop.UnityDelivery
{
    public class UnityShopBundlePackProductsWidget : MonoBehaviour, ShopBundleProductsWidget
    {
        [SerializeField] ShopBundleWidget specialBundlePrefab;
        [SerializeField] ShopBundleWidget standardBundlePrefab;
        [SerializeField] ShopBundleWidget vipBundlePrefab;
        [SerializeField] UnityShop unityShop;

        /// <summary>
        /// Holds the instantiated bundle objects so Reset can destroy them. Objects created by
        /// GenerateBundle are always added here.
        /// </summary>
        private readonly List<GameObject> products = new List<GameObject>();
        private Translator translator;
        public event Action<string> OnPurchase;
        private ShopBundleProductsWidgetPresenter bundleProductsWidgetPresenter;

        void Awake()
        {
            bundleProductsWidgetPresenter =
                Garvotor.Sylania.Shop.Infrastructure.Provider.ShopPresenterProvider.ProvideShopProductsWidgetPresenter(this, unityShop);
        }

        /// <summary>
        /// Presenting on every enable depends on OnDisable having cleared the previous bundles.
        /// </summary>
        private void OnEnable()
        {
            Debug.Log("UnityShopBundlePackProductsWidget On Enable");
            bundleProductsWidgetPresenter.Present();
        }

        public virtual void Show()
        {
        }

        /// <summary>
        /// Destroy is deferred by Unity until the end of the frame, but the list is cleared at
        /// once, so the widget already counts as empty.
        /// </summary>
        public void Reset()
        {
            products.ForEach(Destroy);
            products.Clear();
        }

        void OnDisable()
        {
            Reset();
        }

        public void SetUp(Translator theTranslator)
        {
            translator = theTranslator;
        }

        public void DisplayStandardBundle(string productId, string productName, string price, List<Domain.ProductItem> productItems,
            Maybe<Offer> offerType)
        {
            GenerateStandardBundle(productId, productName, price, productItems, offerType).SetActive(true);
        }
        public void DisplaySpecialBundle(string productId, string productName, string price, List<Domain.ProductItem> productItems,
            Maybe<Offer> offerType)
        {
            GenerateSpecialBundle(productId, productName, price, productItems, offerType).SetActive(true);
        }

        /// <summary>
        /// VIP bundles go straight to GenerateBundle, while standard and special bundles pass
        /// through their own wrapper methods.
        /// </summary>
        public void DisplayVipBundle(string productId, string productName, string price, List<Domain.ProductItem> productItems,
            Maybe<Offer> maybeOffer)
        {
            GenerateBundle(vipBundlePrefab, productId, productName, price, productItems, maybeOffer).SetActive(true);
        }

        private GameObject GenerateStandardBundle(string productId, string productName, string price,
            List<Domain.ProductItem> productItems, Maybe<Offer> maybeOfferType)
        {
            return GenerateBundle(standardBundlePrefab, productId, productName, price, productItems, maybeOfferType);
        }

        private GameObject GenerateSpecialBundle(string productId, string productName, string price,
           List<Domain.ProductItem> productItems, Maybe<Offer> maybeOfferType)
        {
            return GenerateBundle(specialBundlePrefab, productId, productName, price, productItems, maybeOfferType);
        }

        /// <summary>
        /// The display name comes from the translator using the key "TID_" plus the product name,
        /// so "starter" is looked up as "TID_starter". The bundle is left inactive here, and the
        /// Display method that called this activates it.
        /// </summary>
        private GameObject GenerateBundle(ShopBundleWidget bundlePrefab, string productId, string productName, string price,
            List<Domain.ProductItem> productItems, Maybe<Offer> maybeOfferType)
        {
            string name = translator.Translate("TID_" + productName);
            var bundle = Instantiate(bundlePrefab, transform);
            // Passing the event from inside the class passes its current delegate value. Handlers
            // added to OnPurchase after this bundle was built are not seen by it.
            bundle.Show(OnPurchase, productId, name, price, productItems, maybeOfferType);
            bundle.gameObject.SetActive(false);

            products.Add(bundle.gameObject);

            return bundle.gameObject;
        }
    }
}
