/*
 * Subscription handling: Setup hands it the store controller and a status-change callback,
 * validation reports through a boolean callback, and queries report current and lapsed
 * subscriptions.
 */
using System;
using Garvotor.Sylania.Shop.Infrastructure.UnityWrappers;
using UniRx;

namespace Garvotor.Sylania.Shop.Services
{
    public interface SubscriptionsService
    {
        IObservable<Unit> Initialize();
        void Setup(UnityStoreController controller, Action changeSubscriptionStatusCallback);
        void ValidateSubscription(string productId, string receipt, Action<bool> callback);
        bool IsSubscribed();
        bool WasSubscribedButNotAnymore(string subscriptionId);
    }
}
