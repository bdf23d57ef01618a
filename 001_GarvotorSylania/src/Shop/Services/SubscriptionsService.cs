/*
 * Subscription tracking contract. Setup takes a store controller and a status-change callback.
 * ValidateSubscription answers through an Action<bool> rather than a return value, and the status
 * checks return booleans synchronously.
 */
using System;
using Garvotor.Sylania.Shop.Infrastructure.UnityWrappers;
using UniRx;

namespace Garvotor.Sylania.Shop.Services
{
    public interface SubscriptionsService
    {
        UniRx.IObservable<Unit> Initialize();
        void Setup(UnityStoreController controller, Action changeSubscriptionStatusCallback);
        void ValidateSubscription(string productId, string receipt, Action<bool> callback);
        bool IsSubscribed();
        bool WasSubscribedButNotAnymore(string subscriptionId);
    }
}
