/*
 * Promo rule that passes only while the shop feature checker reports the pack promo popup as
 * enabled, checked afresh on every evaluation.
 */
using Garvotor.Sylania.Shop.Core;
using Garvotor.Sylania.Shop.Promo.Domain;

namespace Garvotor.Sylania.Shop.Promo.Domain
{
	public class FeatureCheckerPromoOfferRule : PromoOfferExecutionRule
	{
		private readonly ShopFeatureChecker shopFeatureChecker;

		public FeatureCheckerPromoOfferRule(ShopFeatureChecker shopFeatureChecker)
		{
			this.shopFeatureChecker = shopFeatureChecker;
		}

		public bool Evaluate()
		{
			return shopFeatureChecker.IsPackPromoPopupEnabled();
		}
	}
}
