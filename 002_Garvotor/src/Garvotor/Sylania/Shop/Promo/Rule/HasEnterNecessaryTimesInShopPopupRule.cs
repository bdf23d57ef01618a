/*
 * Decides whether the promo may be offered: the shop popup must have been viewed at least the
 * configured number of times since the last promo purchase.
 */
using Garvotor.Sylania.Shop.Core;
using Garvotor.Sylania.Shop.Presentation;

namespace Garvotor.Sylania.Shop.Promo.Rule
{
    public class HasEnterNecessaryTimesInShopPopupRule : RetrieveProductRule
    {
        private readonly ShopPopupStatsRepository shopPopupStatsRepository;
        private readonly ShopFeatureChecker shopFeatureChecker;

        public HasEnterNecessaryTimesInShopPopupRule(ShopPopupStatsRepository shopPopupStatsRepository, ShopFeatureChecker shopFeatureChecker)
        {
            this.shopPopupStatsRepository = shopPopupStatsRepository;
            this.shopFeatureChecker = shopFeatureChecker;
        }
        
        /// <summary>
        /// Compares with &gt;=, so reaching the threshold is enough. With a threshold of 3, a count
        /// of 3 gives true and a count of 2 gives false.
        /// </summary>
        public bool Evaluate()
        {
            return shopPopupStatsRepository.GetNumberOfViewsSinceLastPromoPurchase() >= shopFeatureChecker.GetShopPopupVisitNumberToShowPromo();
        }
    }
}
