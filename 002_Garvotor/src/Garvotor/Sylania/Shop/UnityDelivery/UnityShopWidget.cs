/*
 * Builds the shop screen in Unity by instantiating prefabs under one shared container transform:
 * bundles, gold products, a VIP subscription widget, a deals container and standalone daily-free
 * deals. Each widget gets the OnPurchase delegate, so a purchase reaches subscribers as a product
 * or deal id string. Spawned objects are tracked in two lists so Reset and ResetDeals can destroy
 * them. Gold products need DisplayProductsContainer first, container deals need
 * DisplayDealContainer first, and SetUp must supply the translator before bundles or container
 * deals are generated.
 */
using System;
using System.Collections.Generic;
using Garvotor.Sylania.Shop.Core.Domain;
using Garvotor.Sylania.Shop.Deals;
using Garvotor.Sylania.Shop.Deals.Domain;
using Garvotor.Sylania.Shop.Domain;
using Garvotor.Sylania.Shop.Presentation;
using Garvotor.Sylania.Shop.Utils;
using Garvotor.Translation;
using Functional.Maybe;
using UnityEngine;

namespace Garvotor.Sylania.Shop.UnityDelivery
{
    public class UnityShopWidget : MonoBehaviour, ShopWidget
    {
        [SerializeField] private ShopBundleWidget specialBundlePrefab;
        [SerializeField] private ShopBundleWidget standardBundlePrefab;
        [SerializeField] private ShopBundleWidget vipBundlePrefab;
        [SerializeField] private ShopGoldWidget standardGoldPrefab;
        [SerializeField] private ShopGoldWidget vipGoldPrefab;
        [SerializeField] private ShopDailyFree dailyFreePrefab;
        [SerializeField] private ShopDealsContainer dealsContainerPrefab;
        [SerializeField] private ShopGoldContainer goldContainerPrefab;
        [SerializeField] private ShopSubscriptionProductWidget subscriptionProductPrefab;
        [SerializeField] private Animator noMoreGoldAnimator;
        [SerializeField] private Transform container;
        /// <summary>
        /// Holds every bundle, gold product and the subscription widget object, all removed by
        /// Reset. Container deals are not listed anywhere; they live under dealsContainer and are
        /// destroyed with it.
        /// </summary>
        private readonly List<GameObject> products = new List<GameObject>();
        /// <summary>
        /// Only standalone daily-free deals are listed here.
        /// </summary>
        private readonly List<GameObject> deals = new List<GameObject>();
        private Translator translator;
        private ShopDealsContainer dealsContainer;
        private ShopGoldContainer goldContainer;
        /// <summary>
        /// Holds the single subscription widget for the current cycle, so repeated option calls add
        /// to it instead of spawning new widgets.
        /// </summary>
        private Maybe<ShopSubscriptionProductWidget> vipProductWidget = Maybe<ShopSubscriptionProductWidget>.Nothing;

        /// <summary>
        /// Widgets receive the delegate's value at the moment they are created, so handlers that
        /// subscribe later are not seen by widgets already shown, and the value is null if nothing
        /// has subscribed yet.
        /// </summary>
        public event Action<string> OnPurchase;

        public virtual void Show()
        {
            gameObject.SetActive(true);
        }

        /// <summary>
        /// Unity destroys objects at the end of the frame, and the container fields are not
        /// cleared. The `if (container)` checks rely on Unity's bool conversion, which is false for
        /// destroyed objects, so a second Reset skips them.
        /// </summary>
        public virtual void Reset()
        {
            products.ForEach(Destroy);
            ResetVipSubscriptionProduct();
            products.Clear();
            if (goldContainer)
                Destroy(goldContainer.gameObject);
            ResetDeals();
        }

        public virtual void ResetDeals()
        {
            if (dealsContainer)
                Destroy(dealsContainer.gameObject);
            deals.ForEach(Destroy);
            deals.Clear();
        }

        /// <summary>
        /// Clearing the Maybe makes the next DisplayVipPassProductOption build a fresh widget
        /// rather than add to one being destroyed.
        /// </summary>
        private void ResetVipSubscriptionProduct()
        {
            vipProductWidget
                .Do(Destroy);

            vipProductWidget = Maybe<ShopSubscriptionProductWidget>.Nothing;
        }

        public void SetUp(Translator theTranslator)
        {
            translator = theTranslator;
        }

        public void DisplayStandardBundle(string productId, string productName, string price,
            List<ProductItem> productItems, Maybe<Offer> offerType)
        {
            var productObject = GenerateStandardBundle(productId, productName, price, productItems, offerType);
            productObject.SetActive(true);
        }

        public void DisplaySpecialBundle(string productId, string productName, string price, List<ProductItem> productItems, Maybe<Offer> offerType)
        {
            var productObject = GenerateSpecialBundle(productId, productName, price, productItems, offerType);
            productObject.SetActive(true);
        }

        /// <summary>
        /// The first call instantiates the widget, registers it in products and adds the option.
        /// Later calls only add options, so a monthly and a yearly call give one widget with two
        /// options.
        /// </summary>
        public void DisplayVipPassProductOption(string productId, string price, SubscriptionDuration duration, bool trialPeriodAvailable)
        {
            vipProductWidget
                .Do(vipProduct => { vipProduct.AddOption(productId, price, duration, trialPeriodAvailable); })
                .DoWhenAbsent(() =>
                {
                    var subscription = Instantiate(subscriptionProductPrefab, container);
                    subscription.Initialize(OnPurchase, translator);
                    products.Add(subscription.gameObject);
                    subscription.AddOption(productId, price, duration, trialPeriodAvailable);
                    vipProductWidget = subscription.ToMaybe();
                });
        }

        public void DisplayVipBundle(string productId, string productName, string price, List<ProductItem> productItems, Maybe<Offer> maybeOffer)
        {
            var productObject = GenerateBundle(vipBundlePrefab, productId, productName, price, productItems, maybeOffer);
            productObject.SetActive(true);
        }

        /// <summary>
        /// Throws if DisplayProductsContainer has not run. Only the item's Amount is passed on.
        /// </summary>
        public void DisplayStandardProduct(string productId, string price, ProductItem productItem, Maybe<Offer> offerType)
        {
            var productObject = goldContainer.AddGoldProduct(standardGoldPrefab, OnPurchase, productId, price, productItem.Amount, offerType);
            products.Add(productObject.gameObject);
        }

        public void DisplayVipProduct(string productId, string price, ProductItem productItem, Maybe<Offer> maybeOffer)
        {
            var productObject = goldContainer.AddGoldProduct(vipGoldPrefab, OnPurchase, productId, price, productItem.Amount, maybeOffer);
            products.Add(productObject.gameObject);
        }

        private GameObject GenerateStandardBundle(string productId, string productName, string price,
            List<ProductItem> productItems, Maybe<Offer> maybeOfferType)
        {
            return GenerateBundle(standardBundlePrefab, productId, productName, price, productItems, maybeOfferType);
        }

        private GameObject GenerateSpecialBundle(string productId, string productName, string price, List<ProductItem> productItems, Maybe<Offer> maybeOfferType)
        {
            return GenerateBundle(specialBundlePrefab, productId, productName, price, productItems, maybeOfferType);
        }

        /// <summary>
        /// The display name is looked up as "TID_" plus productName, for example "Starter" gives
        /// "TID_Starter". The bundle is returned inactive, and each Display method activates it
        /// after it is configured and registered.
        /// </summary>
        private GameObject GenerateBundle(
            ShopBundleWidget bundlePrefab,
            string productId,
            string productName,
            string price,
            List<ProductItem> productItems,
            Maybe<Offer> maybeOfferType)
        {
            var localizedName = translator.Translate($"TID_{productName}");
            var bundle = Instantiate(bundlePrefab, container);
            bundle.Show(OnPurchase, productId, localizedName, price, productItems, maybeOfferType);
            bundle.gameObject.SetActive(false);
            products.Add(bundle.gameObject);
            return bundle.gameObject;
        }

        /// <summary>
        /// Deals go to the top of the container, and gold products go to the bottom in
        /// DisplayProductsContainer. A daily-free deal added later also moves to first sibling,
        /// above this container.
        /// </summary>
        public void DisplayDealContainer(DateTime dealsExpirationDate)
        {
            dealsContainer = Instantiate(dealsContainerPrefab, container);
            dealsContainer.gameObject.transform.SetAsFirstSibling();
            dealsContainer.InitializeTimer(dealsExpirationDate);
        }

        public void DisplayProductsContainer()
        {
            goldContainer = Instantiate(goldContainerPrefab, container);
            goldContainer.gameObject.transform.SetAsLastSibling();
        }

        /// <summary>
        /// Requires DisplayDealContainer to have run. The returned Tradeable handle comes from the
        /// container.
        /// </summary>
        public Deals.Tradeable AddDealToContainer(Deal deal, bool isTradeable, bool unlocked)
        {
            return dealsContainer.AddDeal(deal, isTradeable, OnPurchase, unlocked, translator);
        }
        
        /// <summary>
        /// Builds a standalone deal from the deal's reward: the currency is mapped to an image name
        /// and the amount is shown. Purchasing reports the deal id through OnPurchase. The deal is
        /// tracked in deals so that ResetDeals removes it.
        /// </summary>
        public Deals.Tradeable AddStandAloneDeal(Deal deal, DateTime dealsExpirationDate, bool isTradeable)
        {
            var reward = deal.GetReward();

            var dailyFree = Instantiate(dailyFreePrefab, container);
            dailyFree.gameObject.transform.SetAsFirstSibling();
            dailyFree.SetTradeable(isTradeable);
            dailyFree.SetImage(CurrencyToStringMapper.Map(reward.GetCurrency()));
            dailyFree.SetRewardAmount(reward.GetAmount());
            dailyFree.SetDealsExpirationDate(dealsExpirationDate);
            dailyFree.SetTradeAction(OnPurchase, deal.GetId());
            dailyFree.InitializeTimer();
            deals.Add(dailyFree.gameObject);
            return dailyFree;
        }

        /// <summary>
        /// Enables the animator first, so the "nomoregold" trigger is acted on.
        /// </summary>
        public void ShowNotEnoughGold()
        {
            noMoreGoldAnimator.enabled = true;
            noMoreGoldAnimator.SetTrigger("nomoregold");
        }
    }
}
