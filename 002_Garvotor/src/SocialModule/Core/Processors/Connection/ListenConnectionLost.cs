using System;
using SocialModule.Core.Infraestructure.Connection;
using UniRx;

namespace SocialModule.Core.Processors.Connection
{
    /// <summary>
    /// Runs the action when a connection that was up is lost: the status leaves Connected for another than Closed
    /// (Closed is the player's own disconnect).
    /// </summary>
    public class ListenConnectionLost
    {
        private readonly IObservable<ConnectionStatus> connectionStatus;
        private readonly Action<ConnectionStatus> onConnectionLostAction;

        public ListenConnectionLost(IObservable<ConnectionStatus> connectionStatus, Action<ConnectionStatus> onConnectionLostAction)
        {
            this.connectionStatus = connectionStatus;
            this.onConnectionLostAction = onConnectionLostAction;
        }

        public IDisposable Start()
        {
            // The caller owns the returned subscription and must dispose it to stop listening.
            return connectionStatus
                .Pairwise()
                .Where(change => ConnectionStatus.Connected == change.Previous && ConnectionStatus.Closed != change.Current)
                .Select(change => change.Current)
                .Subscribe(onConnectionLostAction);
        }
    }
}
