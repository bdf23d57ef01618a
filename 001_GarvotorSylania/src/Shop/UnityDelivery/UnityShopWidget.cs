/*
 * Builds the shop screen by instantiating one prefab per offer under a shared container, and keeps
 * every created object so all of them can be torn down together. Bundle and product Display
 * methods go through GenerateBundle or GenerateProduct, which instantiate the widget, fill it and
 * deactivate it; the Display method then activates it. VIP pass options all go into a single
 * subscription widget, which the first option creates and later options reuse. SetUp must supply
 * the translator before any bundle is displayed, and Reset destroys everything created since the
 * last reset.
 */
using System;
using System.Collections.Generic;
using Garvotor.Sylania.Shop.Domain;
using Garvotor.Sylania.Shop.Presentation;
using Garvotor.Translation;
using Functional.Maybe;
using UnityEngine;

namespace Garvotor.Sylania.Shop.UnityDelivery
{
    public class UnityShopWidget : MonoBehaviour, ShopWidget
    {
        [SerializeField]
        private ShopBundleWidget specialBundlePrefab;
        [SerializeField]
        private ShopBundleWidget standardBundlePrefab;
        [SerializeField]
        private ShopBundleWidget vipBundlePrefab;
        [SerializeField]
        private ShopProductWidget standardProductPrefab;
        [SerializeField]
        private ShopProductWidget vipProductPrefab;
        [SerializeField]
        private ShopSubscriptionProductWidget subscriptionProductPrefab;
        [SerializeField]
        private Transform productsContainer;
      
        /// <summary>
        /// Starts with an empty handler, so the event is never null even when nothing subscribes.
        /// </summary>
        public event Action OnShowMore = () => {};

        /// <summary>
        /// Holds the GameObject of every instantiated widget, including the VIP subscription
        /// widget, so Reset can destroy them all.
        /// </summary>
        private readonly List<GameObject> products = new List<GameObject>();
        /// <summary>
        /// Holds the VIP subscription widget once the first pass option has created it; Nothing
        /// means the next option must create a new one.
        /// </summary>
        private Maybe<ShopSubscriptionProductWidget> vipProductWidget = Maybe<ShopSubscriptionProductWidget>.Nothing;
        private Translator translator;

        /// <summary>
        /// Not initialized, so it stays null until something subscribes. Each widget receives the
        /// delegate value current at its creation. Delegates are immutable, so widgets already
        /// built never see handlers added later; subscribe before displaying products.
        /// </summary>
        public event Action<string> OnPurchase;
        
        public virtual void Show()
        {
            gameObject.SetActive(true);
        }
        
        public virtual void Hide()
        {
            gameObject.SetActive(false);
        }
        
        public virtual void Reset()
        {
            // Destroy runs over the list before Clear, because clearing first would lose the
            // references and leave the objects in the scene.
            products.ForEach(Destroy);
            ResetVipSubscriptionProduct();
            products.Clear();
        }

        private void ResetVipSubscriptionProduct()
        {
            vipProductWidget
                .Do(Destroy);
            // Clearing the Maybe makes the next DisplayVipPassProductOption build a fresh
            // subscription widget instead of adding to the destroyed one.
            vipProductWidget = Maybe<ShopSubscriptionProductWidget>.Nothing;
        }

        public void SetUp(Translator theTranslator)
        {
            this.translator = theTranslator;
        }

        public void DisplayStandardBundle(string productId, string productName, string price, List<ProductItem> productItems, Maybe<Offer> offerType)
        {
            GenerateStandardBundle(productId, productName, price, productItems, offerType).SetActive(true);
        }
        
        public void DisplaySpecialBundle(string productId, string productName, string price, List<ProductItem> productItems, Maybe<Offer> offerType)
        {
            GenerateSpecialBundle(productId, productName, price, productItems, offerType).SetActive(true);
        }
        
        public void DisplayStandardProduct(string productId, string price, ProductItem productItem, Maybe<Offer> offerType)
        {
            GenerateStandardProduct(productId, price, productItem, offerType).SetActive(true);
        }
        
        public void DisplayVipPassProductOption(string productId, string price, SubscriptionDuration duration, bool trialPeriodAvailable)
        {
            // After a reset, the first call creates the subscription widget and adds its option.
            // Later calls only add options to that same widget, so several durations end up in one
            // tile.
            vipProductWidget
                .Do(vipProduct => vipProduct.AddOption(productId, price,duration, trialPeriodAvailable))
                .DoWhenAbsent(() =>
                {
                    var widget = Instantiate(subscriptionProductPrefab, productsContainer);
                    widget.Initialize(OnPurchase, translator);
                    // Tracked in products so Reset destroys it along with the bundles and
                    // products.
                    products.Add(widget.gameObject);
                    widget.AddOption(productId, price,duration, trialPeriodAvailable);
                    vipProductWidget = widget.ToMaybe();
                });
        }
        
        public void DisplayVipBundle(string productId, string productName, string price, List<ProductItem> productItems, Maybe<Offer> maybeOffer)
        {
            GenerateBundle(vipBundlePrefab, productId, productName, price, productItems, maybeOffer).SetActive(true);
        }

        public void DisplayVipProduct(string productId, string price, ProductItem productItem, Maybe<Offer> maybeOffer)
        {
            GenerateProduct(vipProductPrefab, productId, price, productItem, maybeOffer).SetActive(true);
        }
        
        private GameObject GenerateStandardBundle(string productId, string productName, string price, List<ProductItem> productItems, Maybe<Offer> maybeOfferType)
        {
            return GenerateBundle(standardBundlePrefab, productId, productName, price, productItems, maybeOfferType);
        }
        
        private GameObject GenerateSpecialBundle(string productId, string productName, string price, List<ProductItem> productItems, Maybe<Offer> maybeOfferType)
        {
            return GenerateBundle(specialBundlePrefab, productId, productName, price, productItems, maybeOfferType);
        }

        private GameObject GenerateBundle(ShopBundleWidget bundlePrefab, string productId, string productName, string price, List<ProductItem> productItems, Maybe<Offer> maybeOfferType)
        {
            // Needs SetUp to have run first, otherwise translator is null. The key is the product
            // name with a prefix, so productName "Starter" looks up "TID_Starter"; the result
            // becomes the bundle title.
            var priceTitle = translator.Translate("TID_" + productName);
            ShopBundleWidget widget = Instantiate(bundlePrefab, productsContainer);
            widget.Show(OnPurchase, productId, priceTitle, price, productItems, maybeOfferType);
            // Left inactive here; the calling Display method activates it after it is returned.
            widget.gameObject.SetActive(false);
            products.Add(widget.gameObject);
            return widget.gameObject;
        }
        
        private GameObject GenerateStandardProduct(string productId, string price, ProductItem productItem, Maybe<Offer> maybeOffer)
        {
            return GenerateProduct(standardProductPrefab, productId, price, productItem, maybeOffer);
        }

        private GameObject GenerateProduct(ShopProductWidget productPrefab, string productId, string price, ProductItem productItem, Maybe<Offer> maybeOffer)
        {
            var widget = Instantiate(productPrefab, productsContainer);
            // Only the item's Amount reaches the product widget; no other ProductItem data is
            // passed.
            widget.Initialize(OnPurchase, productId, price, productItem.Amount, maybeOffer);
            widget.gameObject.SetActive(false);
            products.Add(widget.gameObject);
            return widget.gameObject;
        }

    }
}
