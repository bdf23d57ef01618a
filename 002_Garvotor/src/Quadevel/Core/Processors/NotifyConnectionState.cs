/*
 * Turns connection state strings into core callbacks: authentication states go to
 * OnUserAuthenticated and connection states go to OnUserConnected. Two separate subscriptions on
 * the same observable each filter by the type of the mapped parameter, and one Stopable holds
 * both.
 */
using Quadevel.Core.Domain;
using System.Collections.Generic;
using Quadevel.Core.Events;
using Quadevel.Core.Events.Params;
using Quadevel.Core.Actions;
using UniRx;

namespace Quadevel.Core.Processors
{
    public class NotifyConnectionState : Startable
    {
        /// <summary>
        /// Maps four state strings to shared parameter objects, and the type of each value decides
        /// which subscription handles that state. A state missing from this table makes the indexer
        /// throw KeyNotFoundException inside the filters.
        /// </summary>
        private static readonly Dictionary<string, object> eventParams = new Dictionary<string, object>
        {
            {"AUTHENTICATED", UserAuthenticatedEventParams.GetUserIsAuthenticatedParam()},
            {"UNAUTHENTICATED", UserAuthenticatedEventParams.GetUserIsNotAuthenticatedParam()},
            {"CONNECTED", UserConnectedEventParams.GetUserIsConnectedParam()},
            {"DISCONNECTED", UserConnectedEventParams.GetUserIsNotConnectedParam()}
        };

        private readonly IObservable<ConnectionEvent> connectionObservable;
        private readonly ICoreEvents coreEvents;

        public NotifyConnectionState(IObservable<ConnectionEvent> connectionObservable, ICoreEvents coreEvents)
        {
            this.connectionObservable = connectionObservable;
            this.coreEvents = coreEvents;
        }

        public Stopable Start()
        {
            // "AUTHENTICATED" and "UNAUTHENTICATED" pass this filter, while "CONNECTED" does not.
            // The cast cannot fail because the filter has already checked the type.
            var authSubscription = connectionObservable
                .ObserveOn(Scheduler.DefaultSchedulers.AsyncConversions)
                .SubscribeOn(Scheduler.DefaultSchedulers.AsyncConversions)
                .Where(e => eventParams[e.State] is UserAuthenticatedEventParams)
                .Subscribe(e => coreEvents.OnUserAuthenticated((UserAuthenticatedEventParams) eventParams[e.State]));

            var connectedSubscription = connectionObservable
                .ObserveOn(Scheduler.DefaultSchedulers.AsyncConversions)
                .SubscribeOn(Scheduler.DefaultSchedulers.AsyncConversions)
                .Where(e => eventParams[e.State] is UserConnectedEventParams)
                .Subscribe(e => coreEvents.OnUserConnected((UserConnectedEventParams)eventParams[e.State]));
            
            return new Stopable(authSubscription, connectedSubscription);
        }
    }
}
