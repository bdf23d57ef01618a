/*
 * Keeps an IWebSocket connected by calling the subclass's Reconnect whenever the socket closes.
 * The reconnecting flag is raised when an attempt starts and lowered only by the next open event,
 * so close events in between are ignored.
 */
using System;
using UniRx;
using WebSocketSharp;

namespace Garvotor.Platform.WebSockets
{
    public abstract class WebSocketReconnector<T> where T : IWebSocket
    {
        protected abstract IObservable<Unit> Reconnect();
        protected T socket;
        protected float timeBetweenRetries;
        protected bool reconnecting;

        protected WebSocketReconnector(T socket, float timeBetweenRetries)
        {
            this.socket = socket;
            this.timeBetweenRetries = timeBetweenRetries;
            BindToSocketObservables();
        }

        private void BindToSocketObservables()
        {
            socket.CloseStream
                .Where(_ => !reconnecting)
                .Subscribe((x) => { Connect(); });

            socket.OpenStream.Subscribe((_) => { reconnecting = false; });
        }

        public void Connect()
        {
            // Returns early if an attempt is already running or the socket is up.
            if (reconnecting || socket.IsConnected) return;
            reconnecting = true;
            Reconnect().Subscribe();
        }
    }
}
