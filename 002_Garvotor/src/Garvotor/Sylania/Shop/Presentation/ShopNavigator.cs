/*
 * Opens the shop's screens and popups through the shared Navigator, each time passing a bundle
 * that carries the arguments the target view needs. Most methods subscribe to the navigation
 * observable themselves and return nothing. OnShopPopupRequested instead returns the observable
 * and leaves subscribing to the caller, who can then react when it emits or completes.
 */
using Garvotor.Sylania.Shared.Presentation.Navigation;
using Garvotor.Sylania.Shop.Core.Domain;
using Garvotor.Sylania.Shop.Presentation.Modal;
using Garvotor.Sylania.Shop.UnityDelivery;
using UniRx;
using System;
using UnityEngine;

namespace Garvotor.Sylania.Shop.Presentation
{
    public class ShopNavigator : ShopShowPopupNavigator
    {
        private readonly Navigator navigator;

        protected ShopNavigator()
        {
        }

        public ShopNavigator(Navigator navigator)
        {
            this.navigator = navigator;
        }

        public virtual void OnEnter()
        {
            // Subscribe with no handlers starts the navigation and ignores what it emits.
            navigator.Navigate<UnityShopScreenView>(new ShopScreenViewBundle()).Subscribe();
        }

        public virtual void OnPurchaseSuccessful(Action onClose)
        {
            navigator.NavigatePopUp<PurchaseModalWidget>(new PurchaseConfirmationModalBundle(onClose)).Subscribe();
        }

        /// <summary>
        /// Shows the purchase's result; its button runs onButtonClicked. The shop location names where the purchase began.
        /// </summary>
        public virtual void OnPurchaseCompleted(BuyProductResult buyProductResult, Action onButtonClicked, ShopLocation referral)
        {
            // Opens a separate UnityPurchaseConfirmation view, while OnPurchaseSuccessful reuses
            // PurchaseModalWidget.
            navigator.NavigatePopUp<UnityPurchaseConfirmation>(new PurchaseConfirmationBundle(buyProductResult, onButtonClicked)).Subscribe();
        }

        public virtual void OnPurchaseError(string message)
        {
            navigator.NavigatePopUp<PurchaseModalWidget>(new PurchaseErrorModalBundle(message)).Subscribe();
        }

        public IObservable<Unit> OnShopPopupRequested(ShopLocation shopLocation, bool showSubscriptions = false, bool showNotEnoughGoldTitle = true)
        {
            // With the defaults, the popup hides subscriptions and shows the not-enough-gold
            // title.
            return navigator.NavigatePopUp<UnityShopPopupView>(new ShopPopupBundle(shopLocation, showSubscriptions, showNotEnoughGoldTitle));
        }

        public virtual void AvailablePromo(PackPromo promo)
        {
            navigator.NavigatePopUp<UnityPackPromoPopup>(new PackPromoPopupBundle(promo)).Subscribe();
        }
    }
}
