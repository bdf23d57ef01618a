/*
 * Carries a purchase-success callback to a UnityTicketShopView, holding it from construction until
 * Apply passes it to the view.
 */
using Garvotor.Sylania.Shared.Presentation.Navigation;

namespace Garvotor.Sylania.Shop.UnityDelivery
{
    public class TicketShopPopupBundle : ViewBundle<UnityTicketShopView>
    {
        private readonly System.Action onPurchaseSucceed;
        
        public TicketShopPopupBundle(System.Action onPurchaseSucceed)
        {
            this.onPurchaseSucceed = onPurchaseSucceed;
        }

        /// <summary>
        /// Passes the same stored callback on each call, so applying twice prepares the view twice
        /// with it.
        /// </summary>
        public void Apply(UnityTicketShopView view)
        {
            view.Prepare(onPurchaseSucceed);
        }
    }
}
