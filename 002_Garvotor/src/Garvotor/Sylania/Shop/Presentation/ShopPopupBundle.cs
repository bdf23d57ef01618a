/*
 * Carries a shop location and two display flags to a UnityShopPopupView; Apply passes the stored
 * values unchanged to the view's Prepare, in the order the constructor received them.
 */
using Garvotor.Sylania.Shared.Presentation.Navigation;
using Garvotor.Sylania.Shop.Presentation;
using Garvotor.Sylania.Shop.UnityDelivery;

namespace Garvotor.Sylania.Shop.Presentation
{
    public class ShopPopupBundle: ViewBundle<UnityShopPopupView>
    {
        private readonly ShopLocation shopLocation;
        private readonly bool showSubscriptions;
        private readonly bool showNotEnoughGoldTitle;

        public ShopPopupBundle(ShopLocation shopLocation, bool showSubscriptions, bool showNotEnoughGoldTitle)
        {
            this.shopLocation = shopLocation;
            this.showSubscriptions = showSubscriptions;
            this.showNotEnoughGoldTitle = showNotEnoughGoldTitle;
        }

        public void Apply(UnityShopPopupView view)
        {
            view.Prepare(shopLocation, showSubscriptions, showNotEnoughGoldTitle);
        }
    }
}
