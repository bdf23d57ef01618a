/*
 * Watches a connection status stream and runs the given action only for statuses whose
 * IsNeedsForce is true, dropping every other status.
 */
using System;
using SocialModule.Core.Infraestructure.Connection;
using UniRx;

namespace SocialModule.Core.Processors.Connection
{
    public class ListenConnectionLost
    {
        private readonly IObservable<ConnectionStatus> connectionStatus;
        private readonly Action<ConnectionStatus> onConnectionLostAction;

        public ListenConnectionLost(IObservable<ConnectionStatus> connectionStatus, Action<ConnectionStatus> onConnectionLostAction)
        {
            this.connectionStatus = connectionStatus;
            this.onConnectionLostAction = onConnectionLostAction;
        }

        /// <summary>
        /// Returns the subscription; disposing it stops the listening, and each Start call adds
        /// another independent subscription.
        /// </summary>
        public IDisposable Start()
        {
            return connectionStatus
                .Where(status => status.IsNeedsForce())
                .Subscribe(onConnectionLostAction);
        }
    }
}
