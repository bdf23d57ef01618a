using Garvotor.Sylania.Shop.Services;

namespace Garvotor.Sylania.Shop.Infrastructure
{
    public class VipPassSubscriptionChecker
    {
        private readonly ShopService shopService;

        protected VipPassSubscriptionChecker() {}
        
        public VipPassSubscriptionChecker(ShopService theShopService)
        {
            this.shopService = theShopService;
        }
        
        /// <summary>
        /// Delegates entirely to the shop service's VIP flag; virtual so it can be overridden.
        /// </summary>
        public virtual bool Check()
        {
            return shopService.IsVip();
        }
    }
}
