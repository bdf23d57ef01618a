/*
 * Forwards each subscription call to the stubbed or the Unity subscriptions service, re-reading
 * the debug toggle on every call. Unlike the shop counterpart, Initialize starts only the
 * currently selected implementation, and Setup registers the controller and status callback with
 * just that one side. Calls made after the toggle flips therefore go to an implementation whose
 * Initialize and Setup this class did not run.
 */
using System;
using Garvotor.Sylania.DevelopmentTools.DebugMenu.Infrastructure;
using Garvotor.Sylania.Shop.Infrastructure;
using Garvotor.Sylania.Shop.Infrastructure.UnityWrappers;
using UniRx;

namespace Garvotor.Sylania.Shop.Services
{
    public class TogglableSubscriptionsService : SubscriptionsService
    {
        private readonly UnitySubscriptionsService unitySubscriptionsService;
        private readonly StubbedSubscriptionsService stubbedSubscriptionsService;
        private readonly DebugToggles debugToggles;

        public TogglableSubscriptionsService(UnitySubscriptionsService unitySubscriptionsService, StubbedSubscriptionsService stubbedSubscriptionsService, DebugToggles debugToggles)
        {
            this.unitySubscriptionsService = unitySubscriptionsService;
            this.stubbedSubscriptionsService = stubbedSubscriptionsService;
            this.debugToggles = debugToggles;
        }

        public IObservable<Unit> Initialize()
        {
            // For example, with the toggle on only the stub runs, and its cached flag comes from
            // the shop gateway.
            return debugToggles.ShouldUseStubbedSubscriptions() ? stubbedSubscriptionsService.Initialize() : unitySubscriptionsService.Initialize();
        }

        public void Setup(UnityStoreController controller, Action changeSubscriptionStatusCallback)
        {
            if (debugToggles.ShouldUseStubbedSubscriptions())
            {
                stubbedSubscriptionsService.Setup(controller, changeSubscriptionStatusCallback);
            }
            else
            {
                unitySubscriptionsService.Setup(controller, changeSubscriptionStatusCallback);
            }
        }

        public void ValidateSubscription(string productId, string receipt, Action<bool> callback)
        {
            // The callback is invoked by whichever implementation handles validation; for the stub
            // that happens when the gateway's update observable emits.
            if (debugToggles.ShouldUseStubbedSubscriptions())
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
            // The answer reflects only the selected implementation's state, so it can change when
            // the toggle flips even without a new validation.
            return debugToggles.ShouldUseStubbedSubscriptions() ? stubbedSubscriptionsService.IsSubscribed() : unitySubscriptionsService.IsSubscribed();
        }

        public bool WasSubscribedButNotAnymore(string subscriptionId)
        {
            // With the stub selected this is always false.
            return debugToggles.ShouldUseStubbedSubscriptions() ? stubbedSubscriptionsService.WasSubscribedButNotAnymore(subscriptionId) : unitySubscriptionsService.WasSubscribedButNotAnymore(subscriptionId);
        }
    }
}
