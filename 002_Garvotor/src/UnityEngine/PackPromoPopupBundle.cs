/*
 * Navigation bundle carrying one PackPromo to the popup. Apply passes it to NotifyPresenter, which
 * routes it through the presenter back into the view's Show.
 */
using Garvotor.Sylania.Shared.Presentation;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using Garvotor.Sylania.Shop.Presentation;
using Garvotor.Sylania.Shop.UnityDelivery;

namespace UnityEngine
{
    public class PackPromoPopupBundle : ViewBundle<UnityPackPromoPopup>
    {
        private readonly PackPromo packPromo;

        public PackPromoPopupBundle(PackPromo packPromo)
        { 
            this.packPromo = packPromo;
        }

        public void Apply(UnityPackPromoPopup view)
        {
            view.NotifyPresenter(packPromo);
        }
    }
}
