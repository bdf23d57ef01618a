/*
 * Opens the shop popup for a location; by default subscriptions are hidden and the not-enough-gold
 * title is shown.
 */
using UniRx;

namespace Garvotor.Sylania.Shop.Presentation
{
	public interface ShopShowPopupNavigator
	{
		IObservable<Unit> OnShopPopupRequested(ShopLocation shopLocation, bool showSubscriptions = false, bool showNotEnoughGoldTitle = true);
	}
}
