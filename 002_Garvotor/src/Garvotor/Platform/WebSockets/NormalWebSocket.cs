/*
 * Wraps a WebSocketSharp socket behind IWebSocket and republishes its message, open, close and
 * error events through UniRx subjects. Config must run first, because it creates the socket for a
 * URL and hooks its events. Until then Connect and Disconnect find no socket and do nothing, and
 * Send caches. Messages sent while disconnected wait in Cache, which is flushed when the open
 * event fires.
 */
using System;
using Functional.Maybe;
using UniRx;
using WebSocketSharp;

namespace Garvotor.Platform.WebSockets
{
    public class NormalWebSocket : IWebSocket
    {
        public MessageCache Cache { get; private set; }

        /// <summary>
        /// Passed as the third argument of SetCredentials, so the credentials go out with the
        /// opening handshake.
        /// </summary>
        private const bool DoAuthOnConnect = true;

        private Subject<SocketResponse> messageStream = new Subject<SocketResponse>();
        public IObservable<SocketResponse> MessageStream
        {
            // Each stream property wraps its subject with ObserveOnMainThread, so subscribers run
            // on Unity's main thread whatever thread raised the socket event.
            get { return messageStream.ObserveOnMainThread(); }
        }

        private Subject<Unit> openStream = new Subject<Unit>();
        public IObservable<Unit> OpenStream
        {
            get { return openStream.ObserveOnMainThread(); }
        }

        private Subject<CloseEventArgs> closeStream = new Subject<CloseEventArgs>();
        public IObservable<CloseEventArgs> CloseStream
        {
            get { return closeStream.ObserveOnMainThread(); }
        }

        private Subject<ErrorEventArgs> errorStream = new Subject<ErrorEventArgs>();
        public IObservable<ErrorEventArgs> ErrorStream
        {
            get { return errorStream.ObserveOnMainThread(); }
        }

        private Maybe<WebSocket> socket = Maybe<WebSocket>.Nothing;
        public bool IsConnected
        {
            get { return socket.HasValue && socket.Value.IsConnected; }
        }

        public NormalWebSocket()
        {
            Cache = new MessageCache(Send, 100);
        }

        public NormalWebSocket Config(string url)
        {
            socket = new WebSocket(url).ToMaybe();
            BindObservablesToSocketEvents(socket.Value);
            return this;
        }

        /// <summary>
        /// Credentials are set only when a socket exists and is not yet connected. The connect
        /// itself goes through the parameterless overload, which repeats the same check.
        /// </summary>
        public void Connect(string username, string password)
        {
            socket
                .Where(socket => !IsConnected)
                .Do((socket) =>
                {
                    socket.SetCredentials(username, password, DoAuthOnConnect);
                });
            Connect();
        }

        public void Connect()
        {
            socket
                .Where(socket => !IsConnected)
                .Do((socket) => { socket.ConnectAsync(); });
        }

        public void Disconnect()
        {
            socket.Where((socket) => IsConnected).Do((socket) => { socket.CloseAsync(); });
        }

        public void Send(string message)
        {
            // When connected, the message is sent at once with an empty completion callback.
            // Otherwise it is added to Cache for OnOpenHandler to resend.
            IsConnected.ToMaybe().DoWhenTrue(() =>
            {
                socket.Do((x) => { x.SendAsync(message, (a) => { }); });
            }, () => { Cache.Add(message); });
        }

        private void BindObservablesToSocketEvents(WebSocket socket)
        {
            socket.OnMessage += (_, e) => { messageStream.OnNext(new SocketResponse(e.Data)); };

            socket.OnOpen += (_, e) => { OnOpenHandler(); };

            socket.OnClose += (_, e) => { closeStream.OnNext(e); };

            socket.OnError += (_, e) => { errorStream.OnNext(e); };
        }

        private void OnOpenHandler()
        {
            openStream.OnNext(Unit.Default);
            Cache.SendAll();
        }
    }
}
