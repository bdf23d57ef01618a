/*
 * Connects the shop backend to Unity IAP: products fetched from the shop gateway are registered
 * with a products builder and kept in configuredProducts, which every later lookup uses. Store
 * listener events drive the rest. OnInitialized stores the controller, prices the products and
 * signals anyone waiting for configuration, and ProcessPurchase sends subscriptions to the
 * subscriptions service and other products to server-side receipt confirmation. Outcomes reach
 * callers only through the processed and error callbacks. Until the store reports initialization,
 * prices show a placeholder and purchases report an error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.Shop.Domain;
using Garvotor.Sylania.Shop.Infrastructure.UnityWrappers;
using Garvotor.Sylania.Shop.Services;
using Garvotor.Sylania.Shop.Core.Shared;
using Garvotor.Sylania.Shop.Core.Domain;
using Functional.Maybe;
using UniRx;
using UnityEngine.Purchasing;
using UnityEngine;
using Garvotor.Collections;
using Garvotor.Sylania.Shop.Deals;

namespace Garvotor.Sylania.Shop.Infrastructure {
    public class UnityShopService : ShopService {
        private readonly UnityPurchasingInitializer unityPurchasingInitializer;
        private readonly UnityProductsBuilder productsBuilder;
        private readonly ShopGateway shopGateway;
        private readonly UnityStoreListener storeListener;
        private readonly SubscriptionsService subscriptionsService;
        /// <summary>
        /// The no-op defaults let these events be raised before any callback is set, and the
        /// setters replace the handler rather than add to it.
        /// </summary>
        private event Action<ProductDetails> OnPurchaseProcessed = (ProductDetails _) => { };
        private event Action<Maybe<ProductDetails>, string> OnPurchaseError = (Maybe<ProductDetails> _, string __) => { };
        /// <summary>
        /// Fires once, from OnInitialized. It does not replay, so productsInitialized lets callers
        /// who arrive later get the products immediately instead of waiting on a signal that has
        /// already passed.
        /// </summary>
        private readonly ISubject<Unit> onProductsConfigured = new Subject<Unit>();
        private bool productsInitialized;
        private readonly DealService dealService;
        private readonly PurchaseAccreditationInventoryGateway purchaseAccreditationInventoryGateway;
        /// <summary>
        /// Nothing until the store reports initialization, and purchase, confirmation and price
        /// lookups all check it first.
        /// </summary>
        private Maybe<UnityStoreController> storeController = Maybe<UnityStoreController>.Nothing;
        /// <summary>
        /// Keyed by product id. It is filled while building the store products and replaced
        /// outright by RefreshConfiguredProducts.
        /// </summary>
        private Map<string, ProductDetails> configuredProducts;

        protected UnityShopService() { }

        public UnityShopService(
            UnityPurchasingInitializer unityPurchasingInitializer,
            UnityProductsBuilder productsBuilder,
            UnityStoreListener storeListener,
            ShopGateway shopGateway,
            PurchaseAccreditationInventoryGateway purchaseAccreditationInventoryGateway,
            SubscriptionsService subscriptionsService,
            DealService dealService) 
        {
            configuredProducts = Map.Empty<string, ProductDetails>();
            this.unityPurchasingInitializer = unityPurchasingInitializer;
            this.productsBuilder = productsBuilder;
            this.storeListener = storeListener;
            this.shopGateway = shopGateway;
            this.purchaseAccreditationInventoryGateway = purchaseAccreditationInventoryGateway;
            this.subscriptionsService = subscriptionsService;
            this.dealService = dealService;
            // The handlers are attached in the constructor, so listener events reach this instance
            // from the moment it exists.
            storeListener.OnInitializedEvent += OnInitialized;
            storeListener.OnInitializeFailedEvent += OnInitializeFailed;
            storeListener.OnPurchaseFailedEvent += OnPurchaseFailed;
            storeListener.OnProcessPurchase += ProcessPurchase;
        }

        /// <summary>
        /// For each product list emitted, it stores the deals, registers the products with the
        /// builder, and then passes the listener and the builder to the initializer.
        /// </summary>
        public virtual IObservable<Unit> Initialize() {
            return this.shopGateway.RetrieveProducts()
                .Do(this.SaveDeals)
                .Select(this.GenerateBuilderWithProducts)
                .Do((UnityProductsBuilder builder) => { this.unityPurchasingInitializer.Initialize(this.storeListener, builder); })
                .AsUnitObservable();
        }

        private void SaveDeals(Products products) {
            dealService.SaveDeals(products.Deals);
        }

        public virtual List<ProductDetails> GetConfiguredProducts() {
            return configuredProducts.Values();
        }

        /// <summary>
        /// Before initialization this waits for onProductsConfigured; after it, the current map is
        /// returned at once.
        /// </summary>
        public virtual IObservable<List<ProductDetails>> GetConfiguredProductsAfterInitialization() {
            if (productsInitialized)
                return Observable.Return(configuredProducts.Values());

            return onProductsConfigured.Select(_ => configuredProducts.Values());
        }

        private UnityProductsBuilder GenerateBuilderWithProducts(Products products) {
            // Products that are neither consumable nor a subscription are skipped here and never
            // reach configuredProducts, so a later purchase of one reports ProductUnavailable.
            products.ProductDetails.ForEach(AddProductToBuilder);
            return productsBuilder;
        }

        private void AddProductToBuilder(ProductDetails product) {
            if (product.IsConsumable) {
                productsBuilder.AddConsumable(product);
                configuredProducts.Put(product.Id, product);
            } else if (product.IsSubscription) {
                productsBuilder.AddSubscription(product);
                configuredProducts.Put(product.Id, product);
            }
        }

        public virtual void SetPurchaseProcessedCallback(Action<ProductDetails> callback) {
            OnPurchaseProcessed = callback;
        }

        public virtual void SetPurchaseErrorCallback(Action<Maybe<ProductDetails>, string> callback) {
            OnPurchaseError = callback;
        }

        /// <summary>
        /// Two failures are kept apart: an id missing from configuredProducts reports
        /// ProductUnavailable, and a known product requested before the store controller exists
        /// reports InitiatePurchaseFailed.
        /// </summary>
        public virtual void InitiatePurchase(string productId) {
            var maybeProductDetails = configuredProducts.Get(productId);
            maybeProductDetails.Do(
                existentProduct => {
                    this.storeController.Do(controller => { controller.InitiatePurchase(productId); }).DoWhenAbsent(()=> {
                        this.OnPurchaseError(maybeProductDetails, "InitiatePurchaseFailed");
                    });
                }
            ).DoWhenAbsent(
                () => { this.OnPurchaseError(maybeProductDetails, "ProductUnavailable"); }
            );
        }

        private void ConfirmPendingPurchase(UnityProduct product) {
            this.storeController.Do(controller => { controller.ConfirmPendingPurchase(product); });
        }

        /// <summary>
        /// Unlike Initialize, this leaves the builder and the initializer alone and only replaces
        /// the local map and reprices.
        /// </summary>
        public virtual IObservable<Unit> RefreshConfiguredProducts() {
            return this.shopGateway.RetrieveProducts()
                .Do(this.SaveDeals)
                .Do(this.SaveConfiguredProducts)
                .AsUnitObservable();
        }

        private void SaveConfiguredProducts(Products products) {
            // The map is rebuilt only from the fetched products, with nothing kept from the
            // previous one. No consumable or subscription filter is applied here, unlike in
            // AddProductToBuilder.
            configuredProducts =
                products.ProductDetails.GroupBy(product => product.Id).ToMap();
            SetProductPrices();
        }

        /// <summary>
        /// Falls back to "..." while there is no store controller, so prices set before
        /// OnInitialized show a placeholder.
        /// </summary>
        private string GetLocalizedPriceFromProductId(string productId) {
            return this.storeController.Select(controller => controller.GetLocalizedPriceFromProductId(productId))
                .OrElse("...");
        }

        /// <summary>
        /// The server's answer decides the outcome. "Already applied" only closes the store
        /// transaction, so the item is not granted twice. "Confirmed" notifies, closes the
        /// transaction and accredits the item. Any other result, or a request error, goes to
        /// OnPurchaseError and leaves the transaction pending.
        /// </summary>
        private void ConfirmConsumablePurchase(Purchase purchase) {
            var productDetails = purchase.ProductDetails;
            this.shopGateway.ConfirmPurchase(productDetails.Id, purchase.Receipt)
                .Subscribe(purchaseAuthorized => {
                    if (purchaseAuthorized.IsAlreadyApplied()) {
                        this.ConfirmPendingPurchase(purchase.Product);
                    } else {
                        if (purchaseAuthorized.IsConfirmed()) {
                            this.OnPurchaseProcessed(purchase.ProductDetails);
                            this.ConfirmPendingPurchase(purchase.Product);
                            this.purchaseAccreditationInventoryGateway.Accredit(productDetails);
                        } else {
                            this.OnPurchaseError(productDetails.ToMaybe(), purchaseAuthorized.Result.ToString());
                        }
                    }
                }, purchaseError => {
                    this.OnPurchaseError(productDetails.ToMaybe(), purchaseError.Message);
                });
        }
        
        private void ValidateSubscriptionPurchase(Purchase purchase) {
            var productDetails = purchase.ProductDetails;
            this.subscriptionsService.ValidateSubscription(productDetails.Id, purchase.Receipt,
                OnValidateSubscription(purchase));
        }

        /// <summary>
        /// A rejected subscription is reported as a purchase failure with reason Unknown, and its
        /// transaction is never confirmed.
        /// </summary>
        private Action<bool> OnValidateSubscription(Purchase purchase) {
            return purchaseAuthorized => {
                if (purchaseAuthorized) {
                    this.OnPurchaseProcessed(purchase.ProductDetails);
                    this.ConfirmPendingPurchase(purchase.Product);
                } else {
                    this.OnPurchaseFailed(purchase.Product, PurchaseFailureReason.Unknown);
                }
            };
        }

        /// <summary>
        /// Runs in two passes: first each product gets its localized price and offers with a
        /// reference product are collected, then each offer copies its reference product's price.
        /// The second pass needs the first finished, because a reference product may come later in
        /// the map. An offer whose reference id is not configured keeps its price.
        /// </summary>
        private void SetProductPrices() {
            Map<Offer, string> offers = Map.Empty<Offer, string>();
            configuredProducts.ForEach((productId, productDetails) => {
                productDetails.SetLocalizedPrize(GetLocalizedPriceFromProductId(productId));
                productDetails.Offer.Select(
                    offer => offer.ReferenceProductId.Do(
                        referenceId => {
                            offers.Put(offer, referenceId);
                        }
                    )
                );
            });

            offers.ForEach((offer, referenceId) => {
                this.configuredProducts.Get(referenceId).Do(
                    product => { offer.SetPrice(product.LocalizedPrice); }
                );
            });
        }

        /// <summary>
        /// Each subscription's free-trial state is rechecked against whether the subscriptions
        /// service reports it was subscribed once but is no longer.
        /// </summary>
        private void SetVipSubscriptionWasPurchased() {
            GetConfiguredProducts()
                .Where(product => product.IsSubscription)
                .Select(product => product as SubscriptionDetails)
                .ToList()
                .ForEach(subscriptionDetails => { 
                    subscriptionDetails.RecheckIfHasFreeTrialAvailable(
                        this.subscriptionsService.WasSubscribedButNotAnymore(subscriptionDetails.Id));
                });
        }

        /// <summary>
        /// Nothing when the purchased product's id is not configured, and ProcessPurchase then
        /// ignores the purchase.
        /// </summary>
        private Maybe<Purchase> GenerateMaybePurchase(UnityProduct unityProduct) {
            return configuredProducts.Get(unityProduct.GetId())
                .Select(productDetails => new Purchase(unityProduct, productDetails));
        }

        public void OnInitialized(UnityStoreController controller, IExtensionProvider extensions) {
            // The controller must be stored before SetProductPrices, or pricing would fall back to
            // the placeholder.
            this.storeController = controller.ToMaybe();
            // Whenever the subscriptions service invokes this callback, products are fetched again
            // and repriced.
            this.subscriptionsService.Setup(controller, () => {
                this.RefreshConfiguredProducts().Subscribe();
            });
            this.SetProductPrices();
            // Listeners are notified before the flag is set, and the free-trial recheck runs after
            // both.
            onProductsConfigured.OnNext(Unit.Default);
            productsInitialized = true;
            this.SetVipSubscriptionWasPurchased();
        }

        public void OnInitializeFailed(InitializationFailureReason error) {
            Debug.Log("Unity IAP initialized failed");
        }

        /// <summary>
        /// Always returns Pending, so the store transaction stays open until ConfirmPendingPurchase
        /// runs after server confirmation or subscription validation. Unknown products stay pending
        /// as well.
        /// </summary>
        public PurchaseProcessingResult ProcessPurchase(UnityPurchaseEventArgs eventArgs) {
            Debug.Log("Unity IAP purchase processed");
            var purchase = this.GenerateMaybePurchase(eventArgs.GetPurchasedProduct());
            purchase.Do(it => {
                // Routing follows the store product's own subscription flag, not the configured
                // details.
                if (it.Product.IsSubscription()) {
                    this.ValidateSubscriptionPurchase(it);
                } else {
                    this.ConfirmConsumablePurchase(it);
                }
            });
            return PurchaseProcessingResult.Pending;
        }

        public void OnPurchaseFailed(UnityProduct unityProduct, PurchaseFailureReason failureReason) {
            Debug.Log("Unity IAP purchase failed");
            // Still reports through the error callback when the product is missing from
            // configuredProducts, with Nothing as the details.
            var productDetails = configuredProducts.Get(unityProduct.GetId());
            this.OnPurchaseError(productDetails, failureReason.ToString());
        }
    }
}
