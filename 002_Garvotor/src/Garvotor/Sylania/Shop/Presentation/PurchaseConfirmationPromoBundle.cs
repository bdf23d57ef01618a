/*
 * Holds a product and the shop location it was shown at until a
 * UnityPurchaseConfirmationPromoPopup view is available, then hands both to that view's Prepare.
 */
using Garvotor.Sylania.Shared.Presentation.Navigation;
using Garvotor.Sylania.Shop.Core.Domain;
using Garvotor.Sylania.Shop.Domain;
using Garvotor.Sylania.Shop.Presentation.Modal;
using UnityEngine;

namespace Garvotor.Sylania.Shop.Presentation
{
    public class PurchaseConfirmationPromoBundle : ViewBundle<UnityPurchaseConfirmationPromoPopup>
    {
        private readonly ProductDetails product;
        private readonly ShopLocation shopLocation;

        public PurchaseConfirmationPromoBundle(ProductDetails product, ShopLocation shopLocation)
        {
            this.product = product;
            this.shopLocation = shopLocation;
        }

        /// <summary>
        /// Apply only forwards the two stored values; the popup gets the constructor's product and
        /// location unchanged.
        /// </summary>
        public void Apply(UnityPurchaseConfirmationPromoPopup view)
        {
            view.Prepare(product, shopLocation);
        }
    }
}
