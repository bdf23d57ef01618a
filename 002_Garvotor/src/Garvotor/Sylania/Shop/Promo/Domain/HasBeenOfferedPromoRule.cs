/*
 * Promo rule that passes until the stored flag says the starter pack popup was seen;
 * DefaultPromoOfferModule sets that flag when it shows the popup.
 */
using Garvotor.Sylania.Shop.Promo.Domain;
using Garvotor.Sylania.Shop.Promo.Domain.Repository;

namespace Garvotor.Sylania.Shop.Promo.Domain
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
