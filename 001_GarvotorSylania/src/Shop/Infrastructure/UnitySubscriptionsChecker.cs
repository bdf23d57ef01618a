/*
 * Decides whether the player holds the VIP subscription by combining the store's subscription
 * products with server validation through the shop gateway. Initialize must run once the store
 * controller has its products. It groups the subscription products, then either validates the
 * product that needs validation or cancels one marked for cancellation. The validated flag, the
 * product group and the player's stored VIP flag are shared state; IsSubscribed reconciles them
 * and writes the result back to the player details.
 */
using System;
using System.Linq;
using Garvotor.Sylania.Authentication.Core;
using Garvotor.Sylania.Shop.Infrastructure.UnityWrappers;
using Garvotor.Sylania.Shop.Services;
using Functional.Maybe;
using UniRx;

namespace Garvotor.Sylania.Shop.Infrastructure
{
    public class UnitySubscriptionsChecker
    {
        private readonly ShopGateway shopGateway;
        private readonly SubscriptionsDetailsFactory subscriptionFactory;
        private readonly PlayerDetails playerDetails;

        protected UnitySubscriptionsChecker() { }
        
        public UnitySubscriptionsChecker(ShopGateway shopGateway, SubscriptionsDetailsFactory subscriptionsDetailsFactory, PlayerDetails playerDetails)
        {
            this.shopGateway = shopGateway;
            subscriptionFactory = subscriptionsDetailsFactory;
            this.playerDetails = playerDetails;
            // Starts from the stored VIP flag, so a known VIP counts as validated until the server
            // answers. This assignment runs after the field initializer below, so it wins.
            subscribedToVipValidated = this.playerDetails.IsVip();
        }

        private Action onCancelSubscription = new Action(delegate { });
        
        private bool subscribedToVipValidated = false;

        /// <summary>
        /// Stands in for the product group until Initialize replaces it.
        /// </summary>
        private SubscriptionGroup vipSubscriptionDetailsGroup = new NoopSubscriptionGroup();

        /// <summary>
        /// Used when validation is started internally and no caller waits for the result; the
        /// validated flag is still updated.
        /// </summary>
        private readonly Action<bool> doNothing = delegate {};

        public virtual void Initialize(UnityStoreController controller, Action cancelSubscriptionCallback)
        {
            onCancelSubscription = cancelSubscriptionCallback;
            var subscriptionDetails = controller.GetProducts()
                .Where(product => product.IsSubscription())
                .Select(subscriptionFactory.Create)
                .ToList();

            vipSubscriptionDetailsGroup = new SubscriptionDetailsGroup(subscriptionDetails);

            ValidateVipSubscription();
        }

        private void ValidateVipSubscription()
        {
            // Validation comes first; cancellation is considered only when no product needs
            // validation.
            vipSubscriptionDetailsGroup.GetProductThatNeedsValidation()
                .Do(product => ValidateSubscription(product.GetId(), product.GetReceipt(), doNothing))
                .DoWhenAbsent(() =>
                {
                    vipSubscriptionDetailsGroup.GetProductForCancellation()
                        .Do(CancelSubscription);
                });
        }

        private void CancelSubscription(UnityProduct product)
        {
            // The flag is cleared and the cancel callback invoked only when the gateway emits, not
            // when the request is sent.
            shopGateway.CancelSubscription(product.GetId())
                .Subscribe(_ =>
                {
                    subscribedToVipValidated = false;
                    onCancelSubscription.Invoke();
                });
        }

        public virtual void ValidateSubscription(string productId, string receipt, Action<bool> callback)
        {
            shopGateway.ValidateSubscription(productId, receipt)
                .Subscribe(isValid =>
                {
                    subscribedToVipValidated = isValid;
                    callback.Invoke(isValid);
                });
        }

        public virtual bool IsSubscribed()
        {
            var isSubscribed = vipSubscriptionDetailsGroup.IsSubscribed();
            // If the server validated the subscription but the store group says it is not active,
            // a cancellation starts and false is returned. If the flag is false while the group is
            // active, false is returned without cancelling. While the first mismatch lasts, each
            // call starts another cancellation request until the gateway response clears the flag.
            if (subscribedToVipValidated && !isSubscribed)
            {
                vipSubscriptionDetailsGroup.GetProductForCancellation()
                    .Do(CancelSubscription);
            }

            isSubscribed = subscribedToVipValidated && isSubscribed;
            // Written on every call, so the stored VIP flag follows the latest result.
            playerDetails.SetIsVip(isSubscribed);
            return isSubscribed;
        }

        public virtual bool WasSubscribedButNotAnymore(string subscriptionId)
        {
            return vipSubscriptionDetailsGroup.IsCancelledOrExpired(subscriptionId);
        }
    }
}
