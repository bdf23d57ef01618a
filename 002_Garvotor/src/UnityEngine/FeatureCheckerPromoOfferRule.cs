/*
 * A promo offer rule that passes only when the shop feature checker reports the pack promo popup
 * as enabled.
 */
using Garvotor.Sylania.Shop.Core;

namespace UnityEngine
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
