/*
 * Routes subscription calls to a stubbed or a Unity subscriptions service, chosen by a flag
 * checked on every call. Unlike the shop counterpart, Initialize starts only the currently
 * selected service. Setup, ValidateSubscription and the status queries each go to whichever
 * service the flag picks at that moment. Setup, validation and status checks therefore agree only
 * while the flag keeps the same value.
 */
using Garvotor.Sylania.Shop.Core.Shared;
using Garvotor.Sylania.Shop.Infrastructure;
using Garvotor.Sylania.Shop.Infrastructure.UnityWrappers;
using System;
using UniRx;

namespace Garvotor.Sylania.Shop.Services
{
    public class TogglableSubscriptionsService : SubscriptionsService
    {
        private readonly UnitySubscriptionsService unitySubscriptionsService;
        private readonly StubbedSubscriptionsService stubbedSubscriptionsService;
        /// <summary>
        /// Bound to ShouldUseStubbedSubscriptions.Execute, so a changing result switches the target
        /// on the next call.
        /// </summary>
        private readonly Func<bool> shouldUseStubbedSubscriptions;

        public TogglableSubscriptionsService(UnitySubscriptionsService unitySubscriptionsService, StubbedSubscriptionsService stubbedSubscriptionsService,
            ShouldUseStubbedSubscriptions shouldUseStubbedSubscriptions)
        {
            this.unitySubscriptionsService = unitySubscriptionsService;
            this.stubbedSubscriptionsService = stubbedSubscriptionsService;
            this.shouldUseStubbedSubscriptions = shouldUseStubbedSubscriptions.Execute;
        }

        public IObservable<Unit> Initialize()
        {
            // Only one service is initialized, so a service that the flag later selects may never
            // have had Initialize called through this class.
            return shouldUseStubbedSubscriptions() ? stubbedSubscriptionsService.Initialize() : unitySubscriptionsService.Initialize();
        }

        /// <summary>
        /// The controller and the status-change callback reach only the selected service.
        /// </summary>
        public void Setup(UnityStoreController controller, Action changeSubscriptionStatusCallback)
        {
            if (shouldUseStubbedSubscriptions())
            {
                stubbedSubscriptionsService.Setup(controller, changeSubscriptionStatusCallback);
            }
            else
            {
                unitySubscriptionsService.Setup(controller, changeSubscriptionStatusCallback);
            }
        }

        /// <summary>
        /// The callback receives the selected service's validation result.
        /// </summary>
        public void ValidateSubscription(string productId, string receipt, Action<bool> callback)
        {
            if (shouldUseStubbedSubscriptions())
            {
                stubbedSubscriptionsService.ValidateSubscription(productId, receipt, callback);
            }
            else
            {
                unitySubscriptionsService.ValidateSubscription(productId, receipt, callback);
            }
        }

        public bool IsSubscribed()
        {
            return shouldUseStubbedSubscriptions() ? stubbedSubscriptionsService.IsSubscribed() : unitySubscriptionsService.IsSubscribed();
        }

        /// <summary>
        /// Each service answers for the given id from its own state.
        /// </summary>
        public bool WasSubscribedButNotAnymore(string subscriptionId)
        {
            return shouldUseStubbedSubscriptions() ? stubbedSubscriptionsService.WasSubscribedButNotAnymore(subscriptionId) :
                unitySubscriptionsService.WasSubscribedButNotAnymore(subscriptionId);
        }
    }
}
