/*
 * Tracks membership through the shop gateway. Initialize caches the current status.
 * ValidateSubscription sends a product id and receipt, updates the cache, and calls the callback
 * registered in Setup when the status changes.
 */
#region

using System;
using Garvotor.Sylania.Shop.Core.Domain;
using Garvotor.Sylania.Shop.Infrastructure.UnityWrappers;
using UniRx;

#endregion

namespace Garvotor.Sylania.Shop.Services
{
    public class StubbedSubscriptionsService : SubscriptionsService
    {
        private readonly ShopGateway shopGateway;
        private readonly Action<bool> doNothing = _ => { };
        private bool isSubscribed;
        private Action onChangeSubscriptionStatus = () => { };

        protected StubbedSubscriptionsService()
        {
        }

        public StubbedSubscriptionsService(ShopGateway shopGateway)
        {
            this.shopGateway = shopGateway;
        }

        public virtual IObservable<Unit> Initialize()
        {
            return shopGateway.GetMembershipStatus().Do(isActive => { isSubscribed = isActive; }).AsUnitObservable();
        }

        /// <summary>
        /// The controller argument is ignored; only the change callback is kept, and it replaces
        /// any earlier one.
        /// </summary>
        public virtual void Setup(UnityStoreController controller, Action changeSubscriptionStatusCallback)
        {
            onChangeSubscriptionStatus = changeSubscriptionStatusCallback;
        }

        public virtual void ValidateSubscription(string productId, string receipt, Action<bool> callback)
        {
            shopGateway.UpdateMembershipStatus(productId, receipt).Subscribe(isActive =>
            {
                // The change callback fires only on a flip: a cached false with a gateway true
                // sets true and notifies, while true followed by true does not.
                if (isSubscribed != isActive)
                {
                    isSubscribed = isActive;
                    onChangeSubscriptionStatus();
                }

                // The caller's callback runs on every response, whether or not the status changed.
                callback(isActive);
            });
        }

        public virtual bool IsSubscribed()
        {
            return isSubscribed;
        }

        public virtual bool WasSubscribedButNotAnymore(string subscriptionId)
        {
            return false;
        }
    }
}
