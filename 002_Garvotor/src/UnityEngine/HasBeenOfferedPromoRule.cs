/*
 * Execution rule that passes only while the stored flag says the starter pack has not been seen;
 * PromoOfferModule sets that flag after showing the popup.
 */
using Garvotor.Sylania.Shop.Promo;

namespace UnityEngine
{
    public class HasBeenOfferedPromoRule : PromoOfferExecutionRule
    {
        private readonly PromoOfferDetail promoOfferDetail;
        public HasBeenOfferedPromoRule(PromoOfferDetail promoOfferDetail)
        {
            this.promoOfferDetail = promoOfferDetail;
        }
        
        public bool Evaluate()
        {
            return !promoOfferDetail.HasSeenTheStarterPack();
        }
    }
}
