/*
 * Bundle with no data that, when applied, asks the shop screen view to prepare itself.
 */
using Garvotor.Sylania.Shared.Presentation.Navigation;
using Garvotor.Sylania.Shop.Presentation;
using Garvotor.Sylania.Shop.UnityDelivery;

namespace Garvotor.Sylania.Shop.Presentation
{
    class ShopScreenViewBundle : ViewBundle<UnityShopScreenView>
    {
        public void Apply(UnityShopScreenView view)
        {
            view.Prepare();
        }
    }
}
