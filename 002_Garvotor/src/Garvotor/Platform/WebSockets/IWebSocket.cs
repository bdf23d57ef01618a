/*
 * WebSocket connection wrapper. Incoming messages and open, close and error events are exposed as
 * observables, and callers can connect, disconnect and send text. The close and error streams
 * carry the WebSocketSharp event args directly.
 */
using UniRx;
using WebSocketSharp;
using WS = WebSocketSharp.WebSocket;

namespace Garvotor.Platform.WebSockets
{
    public interface IWebSocket
    {
        IObservable<SocketResponse> MessageStream { get; }
        IObservable<Unit> OpenStream { get; }
        IObservable<CloseEventArgs> CloseStream { get; }
        IObservable<ErrorEventArgs> ErrorStream { get; }
        bool IsConnected { get; }
        void Connect();
        void Disconnect();
        void Send(string message);
    }
}
