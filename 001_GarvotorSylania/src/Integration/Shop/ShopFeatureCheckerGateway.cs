using Garvotor.Sylania.Shared.Core.Service;
using Garvotor.Sylania.Shop.Core;

namespace Garvotor.Sylania.Integration.Shop
{
    /// <summary>
    /// The shop's features are switched by the game's feature checker. The A/B testing service
    /// Context hands over is not consulted: the feature checker already reads the remote config.
    /// </summary>
    public class ShopFeatureCheckerGateway : ShopFeatureChecker
    {
        private readonly FeatureChecker featureChecker;

        public ShopFeatureCheckerGateway(FeatureChecker featureChecker, ABTestingService abTestingService)
        {
            this.featureChecker = featureChecker;
        }

        public bool AreVipSubscriptionsEnabled()
        {
            return featureChecker.AreVipSubscriptionsEnabled();
        }

        public bool AreDailyDealsEnabled()
        {
            return featureChecker.AreDailyDealsEnabled();
        }

        public bool IsPackPromoPopupEnabled()
        {
            return featureChecker.IsPackPromoPopupEnabled();
        }

        public bool IsStarterPackAvailableInShopPopup()
        {
            return featureChecker.IsStarterPackAvailableInShopPopUp();
        }

        public int GetShopPopupVisitNumberToShowPromo()
        {
            return featureChecker.GetShopPopupViewsNumberToShowPromo();
        }
    }
}
