/*
 * Shop feature flags for subscriptions, daily deals and promo popups, plus the popup visit number
 * at which to show the promo.
 */
namespace Garvotor.Sylania.Shop.Core
{
	public interface ShopFeatureChecker
	{
		bool AreVipSubscriptionsEnabled();
        bool AreDailyDealsEnabled();
        bool IsPackPromoPopupEnabled();
        bool IsStarterPackAvailableInShopPopup();
        int GetShopPopupVisitNumberToShowPromo();
	}
}
