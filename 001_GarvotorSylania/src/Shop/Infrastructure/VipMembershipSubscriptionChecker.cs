/*
 * Answers whether the VIP membership is active by delegating straight to
 * SubscriptionsService.IsSubscribed. The protected parameterless constructor leaves the service
 * unset and suits only subclasses that override Check.
 */
using Garvotor.Sylania.Shop.Services;

namespace Garvotor.Sylania.Shop.Infrastructure
{
    public class VipMembershipSubscriptionChecker
    {
        private readonly SubscriptionsService subscriptionsService;

        protected VipMembershipSubscriptionChecker()
        {
        }
        
        public VipMembershipSubscriptionChecker(SubscriptionsService theSubscriptionsService)
        {
            subscriptionsService = theSubscriptionsService;
        }

        public virtual bool Check()
        {
            return subscriptionsService.IsSubscribed();
        }
    }
}
