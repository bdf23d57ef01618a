/*
 * Reconnects a plain socket by calling Connect once per interval, starting one interval after
 * subscription, and stops as soon as the socket's OpenStream emits.
 */
using System;
using UniRx;

namespace Garvotor.Platform.WebSockets
{
    public class NormalSocketReconnector : WebSocketReconnector<NormalWebSocket>
    {
        public NormalSocketReconnector(NormalWebSocket socket, float timeBetweenRetries) : base(socket, timeBetweenRetries)
        {
        }

        protected override IObservable<Unit> Reconnect()
        {
            return Observable.Interval(TimeSpan.FromSeconds(timeBetweenRetries))
                .TakeUntil(socket.OpenStream)
                .Do(_ => socket.Connect())
                .AsUnitObservable();
        }
    }
}
