/*
 * Keeps a cached subscription flag that is seeded from the shop gateway's membership status and
 * refreshed whenever a receipt is validated through the gateway. The flag stays false until the
 * observable from Initialize is subscribed and emits. Setup stores the callback that validation
 * fires when it changes the cached flag.
 */
using System;
using Garvotor.Sylania.Shop.Infrastructure.UnityWrappers;
using UniRx;
using UnityEngine;

namespace Garvotor.Sylania.Shop.Services
{
    public class StubbedSubscriptionsService : SubscriptionsService
    {
        private readonly ShopGateway shopGateway;
        private bool isSubscribed;
        private readonly Action<bool> doNothing = _ => { };
        /// <summary>
        /// Defaults to a no-op so ValidateSubscription can invoke it even if Setup was never
        /// called.
        /// </summary>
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
            // The Do side effect runs only when the returned observable is subscribed, so callers
            // must subscribe for the flag to update.
            return shopGateway.GetMembershipStatus()
                .Do(isActive => isSubscribed = isActive)
                .AsUnitObservable();
        }

        public virtual void Setup(UnityStoreController controller, Action changeSubscriptionStatusCallback)
        {
            onChangeSubscriptionStatus = changeSubscriptionStatusCallback;
        }

        public virtual void ValidateSubscription(string productId, string receipt, Action<bool> callback)
        {
            Debug.Log("devlog: validando subscripcion");
            shopGateway.UpdateMembershipStatus(productId, receipt).Subscribe(isActive =>
            {
                // The status-change callback fires only on a transition, e.g. cached false and
                // gateway true; the result callback fires for every emitted value.
                if (isSubscribed != isActive)
                {
                    isSubscribed = isActive;
                    onChangeSubscriptionStatus();
                    Debug.Log("devlog: subscription status changed");
                }
                Debug.Log("devlog: subscription status is " + isActive);
                callback(isActive);
            });
        }

        public virtual bool IsSubscribed()
        {
            return isSubscribed;
        }

        public virtual bool WasSubscribedButNotAnymore(string subscriptionId)
        {
            // Always false here.
            return false;
        }
    }
}
