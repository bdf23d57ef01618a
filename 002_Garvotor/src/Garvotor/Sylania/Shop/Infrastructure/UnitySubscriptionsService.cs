/*
 * Tracks whether the player holds an active membership by caching a boolean that the shop gateway
 * fills at start and that receipt validation refreshes later. Initialize seeds the flag. Setup
 * runs once the store controller exists: it keeps the status-change callback, wraps the
 * controller's subscription products into a group and validates the product the group selects.
 * ValidateSubscription asks the gateway again and calls the change callback only when the cached
 * flag flips.
 */
using Garvotor.Sylania.Shop.Services;
using Garvotor.Sylania.Shop.Domain;
using Garvotor.Sylania.Shop.Infrastructure.UnityWrappers;
using Functional.Maybe;
using UniRx;
using System;
using System.Linq;
using UnityEngine;

namespace Garvotor.Sylania.Shop.Infrastructure
{
    public class UnitySubscriptionsService : SubscriptionsService
    {
        private readonly ShopGateway shopGateway;
        private readonly SubscriptionsDetailsFactory subscriptionFactory;
        /// <summary>
        /// Holds a placeholder group until Setup builds the real one, so the field is not null
        /// before then.
        /// </summary>
        private SubscriptionGroup vipSubscriptionDetailsGroup = new NoopSubscriptionGroup();
        private bool isSubscribed;
        /// <summary>
        /// Callback for validations started internally, where no caller waits for the result.
        /// </summary>
        private readonly Action<bool> doNothing = _ => { };
        /// <summary>
        /// Empty until Setup stores the caller's callback.
        /// </summary>
        private Action onChangeSubscriptionStatus = () => { };

        protected UnitySubscriptionsService()
        {
        }

        public UnitySubscriptionsService(ShopGateway shopGateway, SubscriptionsDetailsFactory subscriptionsDetailsFactory)
        {
            this.shopGateway = shopGateway;
            this.subscriptionFactory = subscriptionsDetailsFactory;
        }

        public virtual IObservable<Unit> Initialize()
        {
            // The flag is set as a side effect when the observable emits, so it changes only once
            // a caller subscribes; the emitted value is then replaced by Unit.
            return shopGateway.GetMembershipStatus()
                .Do(isActive => { isSubscribed = isActive; })
                .AsUnitObservable();
        }

        public virtual void Setup(UnityStoreController controller, Action changeSubscriptionStatusCallback)
        {
            onChangeSubscriptionStatus = changeSubscriptionStatusCallback;
            var productList = controller.GetProducts();
            var productSubscriptionList = productList
                .Where(product => product.IsSubscription())
                .Select(subscriptionFactory.Create);
            // ToList runs the filter and factory once, so the group holds a fixed list of details.
            vipSubscriptionDetailsGroup = new SubscriptionDetailsGroup(productSubscriptionList.ToList());
            ValidateVipSubscription();
        }

        private void ValidateVipSubscription()
        {
            this.vipSubscriptionDetailsGroup.GetProductThatNeedsValidation().Do(
                product => { ValidateSubscription(product.GetId(), product.GetReceipt(), doNothing); });
        }

        public virtual void ValidateSubscription(string productId, string receipt, Action<bool> callback)
        {
            shopGateway.UpdateMembershipStatus(productId, receipt).Subscribe(isActive =>
            {
                // Example: cached false and the gateway reports true, so the flag becomes true,
                // the change callback fires, then callback(true) runs; a second true reply only
                // calls callback.
                if (isSubscribed != isActive)
                {
                    isSubscribed = isActive;
                    onChangeSubscriptionStatus();
                }

                callback(isActive);
            });
        }

        public virtual bool IsSubscribed()
        {
            return this.isSubscribed;
        }

        public virtual bool WasSubscribedButNotAnymore(string subscriptionId)
        {
            return this.vipSubscriptionDetailsGroup.IsExpired(subscriptionId);
        }
    }
}
