/*
 * Connects a shop widget to the shop and deal services. Present clears the badge, stores the
 * location and the subscription flag, shows and resets the widget, loads products and deals, and
 * then registers the purchase callbacks. Products are filtered into subscriptions and consumables
 * and shown by kind. A purchase request whose id matches a current deal is traded through the deal
 * service; any other id starts a store purchase behind the loader. After a processed purchase the
 * products are reloaded and the navigator is handed RefreshView to redraw the widget. Deals appear
 * only on the shop screen, and a one-second timer reloads them once they expire.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvotor.Collections;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Service;
using Garvotor.Sylania.Shop.Core;
using Garvotor.Sylania.Shop.Core.Shared;
using Garvotor.Sylania.Shop.Deals;
using Garvotor.Sylania.Shop.Deals.Domain;
using Garvotor.Sylania.Shop.Domain;
using Garvotor.Sylania.Shop.Infrastructure;
using Garvotor.Sylania.Shop.Services;
using Garvotor.Translation;
using Garvotor.Utilities.Rx;
using Functional.Maybe;
using UniRx;
using UnityEngine.Purchasing;

namespace Garvotor.Sylania.Shop.Presentation
{
    public class ShopWidgetPresenter
    {
        /// <summary>
        /// Holds the product-refresh subscriptions created after processed purchases. It is kept
        /// apart from dealsDisposer, so RefreshDeals can drop deal subscriptions without touching
        /// these.
        /// </summary>
        private readonly Disposer disposer = Disposer.Create();
        /// <summary>
        /// Holds the deal pipeline and its expiry timer. RefreshDeals disposes it before adding a
        /// new pipeline, so a timer from an earlier refresh does not trigger again.
        /// </summary>
        private readonly Disposer dealsDisposer = Disposer.Create();

        private readonly ShopWidget shopWidget;
        private readonly ShopService shopService;
        private readonly ShopFeatureChecker shopFeatureChecker;
        private readonly ShopNavigator navigator;
        private readonly LoaderView loaderView;
        private readonly ShopMetrics metrics;
        private readonly DealService dealService;
        private readonly BadgeNotifier shopBadgeNotifier;
        private readonly HasEnoughCurrencyInInventoryGateway hasEnoughCurrencyInInventoryGateway;
        private readonly IsFeatureEnabledGateway isFeatureEnabledGateway;
        /// <summary>
        /// Wraps the checker's method rather than a stored result, so the VIP state is read each
        /// time subscriptions are shown.
        /// </summary>
        private readonly Func<bool> isSubscribedToVip;
        
        /// <summary>
        /// Maps each deal id to the widget entry returned when the deal was displayed, so TradeDeal
        /// can mark that entry as traded.
        /// </summary>
        private readonly Map<string, Tradeable> tradeableDeals;

        /// <summary>
        /// Decides whether deals are shown at all and is reported with every purchase metric.
        /// </summary>
        private ShopLocation presentedLocation;
        private bool shoudShowSubscriptions;
        
        /// <summary>
        /// Only the two disposers are created here, by their initializers; every injected
        /// dependency stays null, so a subclass must override any member it uses that needs one.
        /// </summary>
        protected ShopWidgetPresenter()
        {
        }

        public ShopWidgetPresenter(ShopWidget shopWidget, ShopService shopService, Translator translator, LoaderView loaderView,
            VipMembershipSubscriptionChecker vipMembershipSubscriptionChecker, ShopFeatureChecker shopFeatureChecker, ShopNavigator navigator,
            ShopMetrics metrics, DealService dealService, BadgeNotifier shopBadgeNotifier, HasEnoughCurrencyInInventoryGateway hasEnoughCurrencyInInventoryGateway,
            IsFeatureEnabledGateway isFeatureEnabledGateway)
        {
            this.shopWidget = shopWidget;
            this.shopService = shopService;
            this.loaderView = loaderView;
            this.shopFeatureChecker = shopFeatureChecker;
            this.navigator = navigator;
            this.metrics = metrics;
            this.dealService = dealService;
            this.shopBadgeNotifier = shopBadgeNotifier;
            this.hasEnoughCurrencyInInventoryGateway = hasEnoughCurrencyInInventoryGateway;
            this.isFeatureEnabledGateway = isFeatureEnabledGateway;
            isSubscribedToVip = vipMembershipSubscriptionChecker.Check;
            tradeableDeals = Map.Empty<string, Tradeable>();
            // The widget reports purchase requests by product id; OnPurchase decides between a
            // deal trade and a store purchase.
            shopWidget.OnPurchase += OnPurchase;
            shopWidget.SetUp(translator);
        }

        /// <summary>
        /// The purchase callbacks are registered after the refresh calls. RefreshProducts and
        /// RefreshDeals only subscribe here and may render later.
        /// </summary>
        public virtual void Present(ShopLocation location, bool showSubscriptions)
        {
            shopBadgeNotifier.Clear();
            shoudShowSubscriptions = showSubscriptions;
            presentedLocation = location;
            shopWidget.Show();
            shopWidget.Reset();
            RefreshProducts();
            RefreshDeals();
            shopService.SetPurchaseProcessedCallback(OnPurchaseProcessed);
            shopService.SetPurchaseErrorCallback(OnPurchaseError);
        }

        /// <summary>
        /// Fixes the display order of the sections. On iOS, the first special bundle is shown
        /// before everything else. Subscriptions follow, then the remaining special bundles, then
        /// bundles, then products. Example: on iOS with special bundles A and B, A is shown first,
        /// then the subscriptions, then B.
        /// </summary>
        private void AddProducts(List<ProductDetails> productDetails, bool showSubscriptions)
        {
            var consumableDetails = GetConsumablesDetails(productDetails);
            if (ClientEnvironment.IsIos())
            {
                consumableDetails = ShowFirstSpecialBundleAndRemoveItFromTheList(consumableDetails);
            }

            if (showSubscriptions)
            {
                AddSubscriptions(productDetails);
            }
            AddSpecialBundles(consumableDetails);
            AddBundles(consumableDetails);
            // Calls the single-argument overload, which shows standard and VIP products.
            AddProducts((IEnumerable<ConsumableDetails>) consumableDetails);
        }

        /// <summary>
        /// Changes the list it is given and returns that same instance.
        /// </summary>
        private List<ConsumableDetails> ShowFirstSpecialBundleAndRemoveItFromTheList(List<ConsumableDetails> consumableDetails)
        {
            var firstSpecialBundle = consumableDetails.FirstMaybe(product => product.IsSpecialBundle);
            firstSpecialBundle.Do(
                specialBundle =>
                {
                    DisplaySpecialBundle(specialBundle);
                    // Removing the bundle stops AddSpecialBundles from showing it a second time.
                    consumableDetails.Remove(specialBundle);
                });

            return consumableDetails;
        }

        private void AddSubscriptions(List<ProductDetails> productDetails)
        {
            var vipFeatureEnabled = shopFeatureChecker.AreVipSubscriptionsEnabled();
            // This is true when the player is not subscribed, so VIP pass options appear only when
            // the feature is enabled and there is no active subscription.
            var hideVipSubscription = !isSubscribedToVip();

            if (vipFeatureEnabled && hideVipSubscription)
            {
                AddVipPassSubscriptions(GetSubscriptionsDetails(productDetails));
            }
        }

        private List<SubscriptionDetails> GetSubscriptionsDetails(List<ProductDetails> productDetails)
        {
            // Only purchasable subscription items are kept. The direct cast relies on every item
            // flagged as a subscription being a SubscriptionDetails.
            List<SubscriptionDetails> subscriptions =
                productDetails.Where((product) => product.IsSubscription && product.Purchasable).Select(
                    (product) => (SubscriptionDetails) product).ToList();
            return subscriptions;
        }

        private List<ConsumableDetails> GetConsumablesDetails(List<ProductDetails> productDetails)
        {
            return productDetails.Where((product) => product.IsConsumable && product.Purchasable).Select(
                (product) => (ConsumableDetails) product).ToList();
        }

        private void AddVipPassSubscriptions(List<SubscriptionDetails> productsDetails)
        {
            var productDetailsVipPassSubscription = productsDetails.Where(product => product.IsVipPassSubscription).ToList();
            if (!productDetailsVipPassSubscription.Any())
            {
                return;
            }
            
            productDetailsVipPassSubscription.ForEach(DisplayVipSubscriptionOption);
        }

        private void AddSpecialBundles(List<ConsumableDetails> productsDetails)
        {
            var productDetailsSpecialBundles = productsDetails.Where(product => product.IsSpecialBundle).ToList();
            if (!productDetailsSpecialBundles.Any())
            {
                return;
            }

            productDetailsSpecialBundles.ForEach(DisplaySpecialBundle);
        }

        private void AddBundles(IEnumerable<ConsumableDetails> productsDetails)
        {
            // A product flagged both ways counts once, and DisplayBundle tests the standard flag
            // first, so such a product is shown as a standard bundle.
            var productDetailsBundles = productsDetails.Where(product => product.IsStandardBundle || product.IsVipBundle).ToList();
            if (!productDetailsBundles.Any())
            {
                return;
            }
            productDetailsBundles.ForEach(DisplayBundle);
        }

        private void DisplayBundle(ConsumableDetails product)
        {
            if (product.IsStandardBundle)
            {
                DisplayStandardBundle(product);
            }
            else if (product.IsVipBundle)
            {
                DisplayVipBundle(product);
            }
        }
        
        private void AddProducts(IEnumerable<ConsumableDetails> productsDetails)
        {
            // The products container is displayed even when the filter below finds nothing.
            shopWidget.DisplayProductsContainer();
            var productDetailsStandardProducts = productsDetails.Where(product => product.IsStandardProduct || product.IsVipProduct).ToList();
            if (!productDetailsStandardProducts.Any())
            {
                return;
            }

            productDetailsStandardProducts.ForEach(DisplayProduct);
        }

        private void DisplayProduct(ConsumableDetails product)
        {
            if (product.IsStandardProduct)
            {
                DisplayStandardProduct(product);
            }
            else if (product.IsVipProduct)
            {
                DisplayVipProduct(product);
            }
        }

        private void DisplayStandardBundle(ConsumableDetails product)
        {
            // The offer passes through the VIP filter before it reaches the widget.
            var offer = product.Offer.Select(ToggleOfferForNonVipProductsWhenSubscribedToVip);
            shopWidget.DisplayStandardBundle(product.Id, product.Name, product.LocalizedPrice, product.Items.ToList(), offer);
        }

        private void DisplayStandardProduct(ConsumableDetails product)
        {
            var offer = product.Offer.Select(ToggleOfferForNonVipProductsWhenSubscribedToVip);
            // Only the first item is shown for a single product; First throws if Items is empty.
            shopWidget.DisplayStandardProduct(product.Id, product.LocalizedPrice, product.Items.First(), offer);
        }

        /// <summary>
        /// Uses the feature flag, not the player's subscription. When VIP subscriptions are
        /// enabled, the offer is returned unchanged. Otherwise the offer types VipPrice,
        /// VipExtraPowerUps and VipExtraGold become null. Example: with the feature off, a
        /// VipExtraGold offer returns null, while any other type passes through.
        /// </summary>
        private Offer ToggleOfferForNonVipProductsWhenSubscribedToVip(Offer offer)
        {
            if (shopFeatureChecker.AreVipSubscriptionsEnabled())
            {
                return offer;
            }

            if (offer.Type == OfferType.VipPrice || offer.Type == OfferType.VipExtraPowerUps || offer.Type == OfferType.VipExtraGold)
            {
                return null;
            }

            return offer;
        }

        private void DisplaySpecialBundle(ConsumableDetails product)
        {
            var offer = product.Offer.Select(ToggleOfferForNonVipProductsWhenSubscribedToVip);
            shopWidget.DisplaySpecialBundle(product.Id, product.Name, product.LocalizedPrice, product.Items.ToList(), offer);
        }

        private void DisplayVipProduct(ConsumableDetails product)
        {
            // VIP products and VIP bundles receive their offer without the VIP filter.
            shopWidget.DisplayVipProduct(product.Id, product.LocalizedPrice, product.Items.First(), product.Offer);
        }

        private void DisplayVipBundle(ConsumableDetails product)
        {
            shopWidget.DisplayVipBundle(product.Id, product.Name, product.LocalizedPrice, product.Items.ToList(), product.Offer);
        }

        private void DisplayVipSubscriptionOption(SubscriptionDetails product)
        {
            shopWidget.DisplayVipPassProductOption(product.Id, product.LocalizedPrice, product.Duration, product.FreeTrialAvailable);
        }

        /// <summary>
        /// The id is checked against the current deals first. Deal trades never reach the store and
        /// never start the loader.
        /// </summary>
        public void OnPurchase(string productId)
        {
            if (IsDeal(productId)) 
            {
                TradeDeal(productId);
            }
            else
            {
                shopService.InitiatePurchase(productId);
                loaderView.Begin();
            }
        }

        /// <summary>
        /// Does nothing when the id no longer matches a current deal. The deal is traded only if it
        /// is free or the inventory holds enough currency; otherwise the widget shows its
        /// not-enough-gold message.
        /// </summary>
        private void TradeDeal(string dealId)
        {
            var maybeDeal = GetDeal(dealId);
            maybeDeal.Do(
                deal =>
                {
                    if (CanBeTraded(deal))
                    {
                        dealService.TradeDeal(deal);
                        tradeableDeals.Get(dealId).Do(tradeable => tradeable.Trade());
                    }
                    else
                    {
                        shopWidget.ShowNotEnoughGold();
                    }
                });
        }

        private bool CanBeTraded(Deal deal)
        {
            return deal.ItsFree() || hasEnoughCurrencyInInventoryGateway.Execute(deal);
        }

        private Maybe<Deal> GetDeal(string dealId)
        {
            // Each call reads the deals again from the service and matches ids with string Equals,
            // which is case-sensitive.
            return dealService.GetDeals().items.FirstMaybe(deal => deal.GetId().Equals(dealId));
        }

        private bool IsDeal(string productId)
        {
            return dealService.GetDeals().items.Any(deal => deal.GetId().Equals(productId));
        }

        private void StopLoader()
        {
            loaderView.End();
        }

        /// <summary>
        /// Runs after a processed purchase. When the configured products have been reloaded, the
        /// loader stops and the navigator receives RefreshView to call after its success handling.
        /// </summary>
        private void RefreshConfiguredProducts()
        {
            var disposable = shopService.RefreshConfiguredProducts().Subscribe(_ =>
            {
                StopLoader();
                navigator.OnPurchaseSuccessful(RefreshView);
            });
            disposer.Add(disposable);
        }

        /// <summary>
        /// Redraws both sections from scratch, in the same order Present uses.
        /// </summary>
        private void RefreshView()
        {
            shopWidget.Reset();
            RefreshProducts();
            RefreshDeals();
        }

        private void RefreshProducts()
        {
            // Renders with the subscription flag stored by the last Present call.
            shopService.GetConfiguredProductsAfterInitialization().Subscribe(products => AddProducts(products, shoudShowSubscriptions));
        }

        private bool IsShopScreen()
        {
            return presentedLocation == ShopLocation.ShopScreen;
        }

        private void RefreshDeals()
        {
            // Deals are shown only on the shop screen; elsewhere this returns without changing the
            // deal subscriptions.
            if (!IsShopScreen()) return;

            dealsDisposer.Dispose();
            // Once the products have been refreshed, this clears the widget's deals, reads the
            // current deals and renders them. The subscription joins dealsDisposer, so the next
            // refresh can dispose it.
            shopService.RefreshConfiguredProducts()
                .Do(_ => shopWidget.ResetDeals())
                .Select(_ => dealService.GetDeals())
                .Do(AddDeals)
                .Subscribe()
                .AddTo(dealsDisposer);
        }

        /// <summary>
        /// Gives whole seconds until expiry, truncated toward zero, and a negative value once
        /// expiry has passed. Example: an expiry 2.7 seconds away gives 2.
        /// </summary>
        private static int GetRemainingTime(DateTime dealsExpirationDate)
        {
            return (int) (dealsExpirationDate - DateTime.UtcNow).TotalSeconds;
        }

        private void AddDeals(Deals.Deals deals)
        {
            // Uses one of two layouts: a shared container that carries the expiration date, or
            // standalone deals that each get the date and their tradeable state.
            if (shopFeatureChecker.AreDailyDealsEnabled()) {
                shopWidget.DisplayDealContainer(deals.expirationDate);
                deals.items.ForEach(CreateDeal);
            }
            else {
                deals.items.ForEach(deal =>
                {
                    var isTradeable = IsTradeable(deal);
                    var tradeable = shopWidget.AddStandAloneDeal(deal, deals.expirationDate, isTradeable);
                    tradeableDeals.Put(deal.GetId(), tradeable);
                });
            }

            // The timer ticks at once and then every second. First passes only the first tick with
            // no time remaining, which starts RefreshDeals; that call disposes this timer together
            // with the rest of dealsDisposer. Example: with a deal expiry already past, the first
            // tick triggers the refresh straight away.
            Observable.Timer(TimeSpan.Zero, TimeSpan.FromSeconds(1))
                .First(_ => GetRemainingTime(deals.expirationDate) <= 0)
                .Do(_ => RefreshDeals())
                .Subscribe()
                .AddTo(dealsDisposer);
        }

        private void CreateDeal(Deal deal)
        {
            var isTradeable = IsTradeable(deal);
            var currencyUnlocked = IsCurrencyUnlocked(deal);
            
            var tradeable = shopWidget.AddDealToContainer(deal, isTradeable, currencyUnlocked);
            tradeableDeals.Put(deal.GetId(), tradeable);
        }

        /// <summary>
        /// A free deal counts as unlocked; otherwise the result depends on whether the feature for
        /// the reward's currency is enabled.
        /// </summary>
        private bool IsCurrencyUnlocked(Deal deal)
        {
            if (deal.ItsFree())
            {
                return true;
            }

            return isFeatureEnabledGateway.Execute(deal.GetReward().GetCurrency());
        }

        /// <summary>
        /// A deal stays tradeable until the deal service records it as traded.
        /// </summary>
        private bool IsTradeable(Deal deal){
            return !dealService.WasTraded(deal.GetId());
        }

        /// <summary>
        /// Logs a successful purchase with an empty message and revenue for one unit at the
        /// reference price. The loader keeps running until RefreshConfiguredProducts emits.
        /// </summary>
        public void OnPurchaseProcessed(ProductDetails product)
        {
            metrics.ShopPurchaseProduct(
                product.Id,
                product.Skin,
                product.IsFeatured,
                presentedLocation,
                true,
                string.Empty);
            metrics.LogRevenueEvent(product.StoreIdentifier, 1, product.ReferencePrice);
            RefreshConfiguredProducts();
        }

        /// <summary>
        /// The failure is logged only when the product is known, and the loader always stops. A
        /// user cancellation is recognised by comparing the message with the enum name and ends
        /// silently; any other message goes to the navigator.
        /// </summary>
        public void OnPurchaseError(Maybe<ProductDetails> productDetails, string message)
        {
            productDetails.Do(product =>
            {
                metrics.ShopPurchaseProduct(product.Id, product.Skin, product.IsFeatured, presentedLocation, false, message);
            });
            StopLoader();
            if (PurchaseFailureReason.UserCancelled.ToString().Equals(message))
            {
                return;
            }

            navigator.OnPurchaseError(message);
        }

        public Type GetViewType()
        {
	        return typeof(ShopWidget);
        }
    }
}
