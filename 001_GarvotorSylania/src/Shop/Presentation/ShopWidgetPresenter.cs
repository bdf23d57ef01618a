/*
 * Drives a shop widget: it loads the configured products from the shop service, sorts them into
 * categories and tells the widget what to display, in a fixed order. Purchases start from the
 * widget's purchase event. The service reports back through callbacks that Present registers.
 * Success logs metrics and revenue, reloads the products, then shows a confirmation whose callback
 * rebuilds the widget. Errors log a failed purchase and show an error unless the user cancelled.
 * The location and subscription flag given to Present are kept for later refreshes, and Hide
 * disposes pending refresh subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Shared.Core.Service;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.Shared.Presentation;
using Garvotor.Sylania.Shop.Domain;
using Garvotor.Sylania.Shop.Infrastructure;
using Garvotor.Sylania.Shop.Presentation.Modal;
using Garvotor.Sylania.Shop.Services;
using Garvotor.Translation;
using Garvotor.Utilities.Rx;
using Functional.Maybe;
using UniRx;
using UnityEngine.Purchasing;

namespace Garvotor.Sylania.Shop.Presentation
{
    public class ShopWidgetPresenter : Hideable
    {
        private readonly ShopWidget shopWidget;
        private readonly ShopService shopService;
        private readonly PurchaseModal purchaseModal;
        private readonly FeatureChecker featureChecker;
        private readonly LoaderView loaderView;
        private readonly Metrics metrics;
        /// <summary>
        /// Set on each Present and sent with every purchase metric, success or failure, until the
        /// next Present.
        /// </summary>
        private ShopLocation presentedLocation;
        private readonly Disposer disposer = Disposer.Create();
        /// <summary>
        /// Holds the checker's method rather than a result, so VIP status is read again each time
        /// subscriptions are built.
        /// </summary>
        private Func<bool> isSubscribedToVip;
        /// <summary>
        /// Kept from Present so that RefreshProducts, also called after a confirmed purchase, uses
        /// the same choice.
        /// </summary>
        private bool shoudShowSubscriptions;

        /// <summary>
        /// Leaves every field unset; an instance built this way can only work through subclass
        /// overrides of the virtual members.
        /// </summary>
        protected ShopWidgetPresenter()
        {
        }

        public ShopWidgetPresenter(ShopWidget shopWidget, ShopService shopService, Translator translator,
            LoaderView loaderView, PurchaseModal purchaseModal,
            VipMembershipSubscriptionChecker vipMembershipSubscriptionChecker, FeatureChecker featureChecker, Metrics theMetrics )
        {
            this.shopWidget = shopWidget;
            this.shopService = shopService;
            this.loaderView = loaderView;
            this.purchaseModal = purchaseModal;
            this.featureChecker = featureChecker;
            metrics = theMetrics;
            isSubscribedToVip = vipMembershipSubscriptionChecker.Check;
            // Subscribed once per presenter, so each instance built for the same widget adds its
            // own purchase handler.
            shopWidget.OnPurchase += OnPurchase;
            shopWidget.OnShowMore += OnShowMore;
            shopWidget.SetUp(translator);
        }

        /// <summary>
        /// Shows and clears the widget before loading products, so stale entries are gone before
        /// the asynchronous product list arrives.
        /// </summary>
        public virtual void Present(ShopLocation location, bool showSubscriptions)
        {
            shoudShowSubscriptions = showSubscriptions;
            presentedLocation = location;
            shopWidget.Show();
            shopWidget.Reset();
            RefreshProducts();
            // Registered after the widget is set up, so a purchase finishing later reports to this
            // presenter with the location just set.
            shopService.SetPurchaseProcessedCallback(OnPurchaseProcessed);
            shopService.SetPurchaseErrorCallback(OnPurchaseError);
        }

        /// <summary>
        /// Display order is: on iOS the first special bundle, then VIP subscriptions if requested,
        /// then the remaining special bundles, then bundles, then single products. For example, on
        /// iOS with special bundles A and B and a standard bundle C, A is shown first, then B, then
        /// C.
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
            AddProducts(consumableDetails);
        }

        /// <summary>
        /// Removes the shown bundle from the list so that AddSpecialBundles does not display it a
        /// second time; the list passed in is changed in place.
        /// </summary>
        private List<ConsumableDetails> ShowFirstSpecialBundleAndRemoveItFromTheList(
            List<ConsumableDetails> consumableDetails)
        {
            consumableDetails.FirstMaybe(product => product.IsSpecialBundle)
                .Do(specialBundle =>
                {
                    DisplaySpecialBundle(specialBundle);
                    consumableDetails.Remove(specialBundle);
                });
            return consumableDetails;
        }

        private void AddSubscriptions(List<ProductDetails> productDetails)
        {
            var areVipSubscriptionsEnabled = featureChecker.AreVipSubscriptionsEnabled();
            // Subscriptions are shown only when the feature is on and the player is not already a
            // VIP subscriber.
            var isNotSubscribedToVip = !isSubscribedToVip();

            if (areVipSubscriptionsEnabled && isNotSubscribedToVip)
            {
                List<SubscriptionDetails> subscritionsDetails = GetSubscriptionsDetails(productDetails);
                AddVipPassSubscriptions(subscritionsDetails);
            }
        }

        private List<SubscriptionDetails> GetSubscriptionsDetails(List<ProductDetails> productDetails)
        {
            List<SubscriptionDetails> subscriptionProductsDetails = productDetails.Where(product =>
                product.IsSubscription && product.Purchasable).Select(product =>
                product as SubscriptionDetails).ToList();
            return subscriptionProductsDetails;
        }

        /// <summary>
        /// Non-purchasable products are dropped here, so no later step sees them.
        /// </summary>
        private List<ConsumableDetails> GetConsumablesDetails(List<ProductDetails> productDetails)
        {
            var consumablesProductsDetails = productDetails.Where(product =>
                product.IsConsumable && product.Purchasable)
                .Select(product => product as ConsumableDetails).ToList();
            return consumablesProductsDetails;
        }

        private void AddVipPassSubscriptions(List<SubscriptionDetails> productsDetails)
        {
            var vipPassProducts = productsDetails
                .Where(product => product.IsVipPassSubscription).ToList();
            if (!vipPassProducts.Any())
            {
                return;
            }

            vipPassProducts.ForEach(DisplayVipSubscriptionOption);
        }

        private void AddSpecialBundles(List<ConsumableDetails> productsDetails)
        {
            var specialBundles = productsDetails.Where(product => product.IsSpecialBundle).ToList();
            if (!specialBundles.Any())
            {
                return;
            }

            specialBundles.ForEach(DisplaySpecialBundle);
        }

        private void AddBundles(IEnumerable<ConsumableDetails> productsDetails)
        {
            var bundles = productsDetails.Where(product => product.IsStandardBundle || product.IsVipBundle)
                .ToList();
            if (!bundles.Any())
            {
                return;
            }

            bundles.ForEach(DisplayBundle);
        }

        /// <summary>
        /// Products that are neither standard nor VIP bundles never reach this method, because
        /// AddBundles filters on the same two flags.
        /// </summary>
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
            List<ConsumableDetails> products = productsDetails.Where(product =>
                product.IsStandardProduct || product.IsVipProduct).ToList();
            if (!products.Any())
            {
                return;
            }

            products.ForEach(DisplayProduct);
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
            var offer = product.Offer.Select(ToggleOfferForNonVipProductsWhenSubscribedToVip);

            shopWidget.DisplayStandardBundle(product.Id, product.Name, product.LocalizedPrice,
                product.Items.ToList(), offer);
        }

        private void DisplayStandardProduct(ConsumableDetails product)
        {
            var offer = product.Offer.Select(ToggleOfferForNonVipProductsWhenSubscribedToVip);
            shopWidget.DisplayStandardProduct(product.Id, product.LocalizedPrice, product.Items.First(),
                offer);
        }

        /// <summary>
        /// When VIP subscriptions are enabled, every offer passes unchanged. Otherwise the three
        /// VIP offer types become null and all other offers pass through.
        /// </summary>
        private Offer ToggleOfferForNonVipProductsWhenSubscribedToVip(Offer offer)
        {
            if (featureChecker.AreVipSubscriptionsEnabled())
            {
                return offer;
            }

            if (offer.Type == OfferType.VipPrice || offer.Type == OfferType.VipExtraPowerUps ||
                offer.Type == OfferType.VipExtraGold)
            {
                return null;
            }

            return offer;
        }

        private void DisplaySpecialBundle(ConsumableDetails product)
        {
            var offer = product.Offer.Select(ToggleOfferForNonVipProductsWhenSubscribedToVip);
            shopWidget.DisplaySpecialBundle(product.Id, product.Name, product.LocalizedPrice,
                product.Items.ToList(), offer);
        }

        /// <summary>
        /// VIP products and bundles pass their offer through without the filter used for standard
        /// items.
        /// </summary>
        private void DisplayVipProduct(ConsumableDetails product)
        {
            shopWidget.DisplayVipProduct(product.Id, product.LocalizedPrice, product.Items.First(),
                product.Offer);
        }

        private void DisplayVipBundle(ConsumableDetails product)
        {
            shopWidget.DisplayVipBundle(product.Id, product.Name, product.LocalizedPrice,
                product.Items.ToList(),
                product.Offer);
        }

        private void DisplayVipSubscriptionOption(SubscriptionDetails product)
        {
            shopWidget.DisplayVipPassProductOption(product.Id, product.LocalizedPrice, product.Duration,
                product.FreeTrialAvailable);
        }

        /// <summary>
        /// The loader started here is ended by StopLoader, either after the post-purchase refresh
        /// or in OnPurchaseError.
        /// </summary>
        public void OnPurchase(string productId)
        {
            shopService.InitiatePurchase(productId);
            loaderView.Begin();
        }

        private void StopLoader()
        {
            loaderView.End();
        }

        /// <summary>
        /// The loader stays on until the reload emits. The subscription is kept in the disposer so
        /// that Hide stops it.
        /// </summary>
        private void RefreshConfiguredProducts()
        {
            var disposable = shopService.RefreshConfiguredProducts()
                .Subscribe(_ =>
                {
                    StopLoader();
                    purchaseModal.ShowPurchaseConfirmed(RefreshView);
                });
            disposer.Add(disposable);
        }


        /// <summary>
        /// Runs as the confirmation modal's callback, so the widget is rebuilt only after the
        /// player dismisses it.
        /// </summary>
        private void RefreshView()
        {
            shopWidget.Reset();
            RefreshProducts();
        }

        private void RefreshProducts()
        {
            shopService.GetConfiguredProductsAfterInitialization()
                .Subscribe(products => AddProducts(products, shoudShowSubscriptions));
        }

        /// <summary>
        /// Logs a successful purchase with an empty message. It then logs revenue with the
        /// product's store identifier as the currency and its reference price before reloading.
        /// </summary>
        public void OnPurchaseProcessed(ProductDetails product)
        {
            metrics.ShopPurchaseProduct(product.Id, product.Skin, product.IsFeatured, presentedLocation, true,
                string.Empty);

            string currency = product.StoreIdentifier;
            metrics.LogRevenueEvent(currency, 1, product.ReferencePrice);
            RefreshConfiguredProducts();
        }

        /// <summary>
        /// The failure metric is logged only when product details are present, but the loader is
        /// always stopped.
        /// </summary>
        public void OnPurchaseError(Functional.Maybe.Maybe<ProductDetails> productDetails, string message)
        {
            productDetails.Do(product =>
            {
                metrics.ShopPurchaseProduct(product.Id, product.Skin, product.IsFeatured, presentedLocation,
                    false, message);
            });
            StopLoader();
            // A cancellation is matched by comparing the message with the enum name, so it ends
            // silently without an error modal.
            if (PurchaseFailureReason.UserCancelled.ToString().Equals(message))
            {
                return;
            }

            purchaseModal.ShowPurchaseError(message);
        }

        private void OnShowMore()
        {
            metrics.ShopShowMoreButtonPressed();
        }

        /// <summary>
        /// Disposing here cancels any pending post-purchase reload, so the confirmation modal will
        /// not appear after the shop is hidden.
        /// </summary>
        public virtual void Hide()
        {
            shopWidget.Hide();
            disposer.Dispose();
        }

        public Type GetViewType()
        {
            return typeof(ShopWidget);
        }
    }
}
