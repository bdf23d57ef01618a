/*
 * Answers whether the VIP membership is active by asking the subscriptions service; with
 * UnitySubscriptionsService that means reading its cached flag, with no new receipt check.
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
