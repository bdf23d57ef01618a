/*
 * A promo rule that holds only while the stats repository reports that the promo has not been
 * purchased yet.
 */
using Garvotor.Sylania.Shop.Core;
using Garvotor.Sylania.Shop.Presentation;

namespace Garvotor.Sylania.Shop.Promo.Rule
{
    public class HasNotPurchasePromoRule : RetrieveProductRule
    {
        private readonly ShopPopupStatsRepository shopPopupStatsRepository;

        public HasNotPurchasePromoRule(ShopPopupStatsRepository shopPopupStatsRepository)
        {
            this.shopPopupStatsRepository = shopPopupStatsRepository;
        }
        
        /// <summary>
        /// Inverts HasPurchasedPromo, so this rule turns false once a promo purchase is recorded.
        /// </summary>
        public bool Evaluate()
        {
            return !shopPopupStatsRepository.HasPurchasedPromo();
        }
    }
}
