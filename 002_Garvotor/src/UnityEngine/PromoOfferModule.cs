/*
 * Decides whether to show the starter pack popup and shows it. When every rule passes, it fetches
 * the available product and turns it into a PackPromo. It then asks the navigator to open the
 * popup and marks the popup as seen, so the seen rule blocks later runs.
 */
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.Shop.Domain;
using Garvotor.Sylania.Shop.Presentation;
using Garvotor.Sylania.Shop.Promo;
using Functional.Maybe;

namespace UnityEngine
{
    public class PromoOfferModule : IPromoOfferModule
    {
        private readonly ShopNavigator navigator;
        private readonly FetchAvailablePromo fetchAvailablePromo;
        private readonly List<PromoOfferExecutionRule> promoOfferExecutionRules;
        private readonly PromoOfferDetail promoOfferDetail;
        
        public PromoOfferModule(ShopNavigator navigator, FetchAvailablePromo fetchAvailablePromo, 
            List<PromoOfferExecutionRule> promoOfferExecutionRules, PromoOfferDetail promoOfferDetail)
        {
            this.navigator = navigator;
            this.fetchAvailablePromo = fetchAvailablePromo;
            this.promoOfferExecutionRules = promoOfferExecutionRules;
            this.promoOfferDetail = promoOfferDetail;
        }

        public void Execute()
        {
            // All is true for an empty rule list, so with no rules the fetch always runs.
            if (promoOfferExecutionRules.All(rule => rule.Evaluate()))
            {
                // Do on the Maybe runs only when a product was found; otherwise nothing is shown
                // or marked.
                fetchAvailablePromo.Execute().Do(productDetails => ShowPopup(PackPromoFor(productDetails)));
            }
        }

        private PackPromo PackPromoFor(ProductDetails productDetails)
        {
            // Both prices take ReferencePrice, and the discount is the constant 80.
            return new PackPromo(productDetails.Id, productDetails.ReferencePrice, productDetails.ReferencePrice, 80, 
                PackPromoItemsFor(productDetails.Items));
        }

        private List<PackPromoItem> PackPromoItemsFor(List<ProductItem> productDetailsItems)
        {
            return productDetailsItems
                .Select(item => new PackPromoItem(item.Product.ToString(), item.Amount))
                .ToList();
        }

        private void ShowPopup(PackPromo promo)
        {
            navigator.AvailablePromo(promo);
            // Marked as seen as soon as navigation is requested, not after a purchase.
            promoOfferDetail.SetStarterPopupSeen();
        }
    }
}
