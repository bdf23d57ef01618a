using Garvotor.Sylania.Shop.Services;

namespace Garvotor.Sylania.Shop.Infrastructure
{
    public class VipPassSubscriptionChecker
    {
        private readonly SubscriptionsService subscriptionsService;

        protected VipPassSubscriptionChecker() {}
        
        public VipPassSubscriptionChecker(SubscriptionsService theSubscriptionsService)
        {
            this.subscriptionsService = theSubscriptionsService;
        }
        
        /// <summary>
        /// Delegates entirely to the subscriptions service's VIP flag; virtual so it can be overridden.
        /// </summary>
        public virtual bool Check()
        {
            return subscriptionsService.IsSubscribed();
        }
    }
}
