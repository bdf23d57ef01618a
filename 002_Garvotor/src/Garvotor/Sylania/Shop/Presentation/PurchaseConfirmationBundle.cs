/*
 * Holds a purchase result and a button callback until a UnityPurchaseConfirmation view is
 * available, then hands both to that view's Prepare when Apply is called.
 */
using System;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using Garvotor.Sylania.Shop.Core.Domain;
using Garvotor.Sylania.Shop.Presentation.Modal;
using UnityEngine;

namespace Garvotor.Sylania.Shop.Presentation
{
    public class PurchaseConfirmationBundle : ViewBundle<UnityPurchaseConfirmation>
    {
        private readonly BuyProductResult buyProductResult;
        private readonly Action onButtonClicked;

        public PurchaseConfirmationBundle(BuyProductResult buyProductResult, Action onButtonClicked)
        {
            this.buyProductResult = buyProductResult;
            this.onButtonClicked = onButtonClicked;
        }

        /// <summary>
        /// Apply does nothing but forward the constructor's arguments, so whatever result and
        /// callback were captured reach the view as given.
        /// </summary>
        public void Apply(UnityPurchaseConfirmation view)
        {
            view.Prepare(this.buyProductResult, onButtonClicked);
        }
    }
}
