using System;
using System.Collections.Generic;
using SocialModule.Core.Infraestructure.Connection;
using SocialModule.Core.Infraestructure.Messages;
using SocialModule.Core.Processors.Connection;
using UniRx;
using UnityEngine;
using Xunit;

namespace Tests.Social
{
    /// <summary>
    /// The social module's connection: a failed first connection is retried while the device has
    /// internet; losing the internet closes it, and the internet coming back reconnects.
    /// </summary>
    public class SocialConnectionTests
    {
        [Fact]
        public void AFailedConnectionIsRetriedAndALostInternetReconnectsWhenItComesBack()
        {
            FrameLoop.Reset();
            var socket = new FlakySocket();
            var internet = new Internet();
            var connection = new ConnectionService(socket, new Pong(), Scheduler.Immediate, Scheduler.MainThread,
                Scheduler.Immediate, internet);
            var statuses = new List<ConnectionStatus>();
            // The status list is subscribed before Connect so the very first status, Disconnected,
            // is captured too.
            connection.GetConnectionStatusObservable().Subscribe(statuses.Add);

            connection.Connect("ws://127.0.0.1:1/social", "me", "secret");
            // Two frames are enough for the refused Connect to be retried; the retry goes through
            // Reconnect, so that counter reads 1 while Connect itself is never counted.
            FrameLoop.RunFrames(2);

            Assert.Equal(1, socket.Reconnects);
            Assert.True(connection.IsConnected());
            Assert.Equal(new[] { ConnectionStatus.Disconnected, ConnectionStatus.Connecting, ConnectionStatus.Connected },
                statuses);

            // No frames run after Set, so the assertions that follow depend on the service
            // reacting inside the Set call itself.
            internet.Set(false);
            Assert.False(connection.IsConnected());
            Assert.Equal(ConnectionStatus.Closed, statuses[statuses.Count - 1]);
            Assert.Equal(1, socket.Disconnects);

            // Regaining the internet must reconnect through Reconnect again, taking the counter
            // from 1 to 2.
            internet.Set(true);
            Assert.Equal(2, socket.Reconnects);
            Assert.True(connection.IsConnected());
        }

        [Fact]
        public void AConnectionThatAnswersAfterThePlayerClosedItStaysClosed()
        {
            FrameLoop.Reset();
            var socket = new SlowSocket();
            var connection = new ConnectionService(socket, new Pong(), Scheduler.Immediate, Scheduler.MainThread,
                Scheduler.Immediate, new Internet());
            connection.Connect("ws://127.0.0.1:1/social", "me", "secret");
            // Disconnect comes before the socket has answered, so the answer pushed next arrives
            // for a connection the player already closed.
            connection.Disconnect();

            socket.Answer.OnNext(Unit.Default);
            FrameLoop.RunFrames(2);

            Assert.False(connection.IsConnected());
        }

        /// <summary>Connect answers only when the test says so.</summary>
        private class SlowSocket : FlakySocket, Socket
        {
            public readonly Subject<Unit> Answer = new Subject<Unit>();

            /// <summary>
            /// `new` hides FlakySocket.Connect, and because SlowSocket lists Socket again, calls
            /// made through the interface map to this method rather than the throwing one.
            /// </summary>
            public new UniRx.IObservable<Unit> Connect(string url, string username, string password) { return Answer; }
        }

        /// <summary>The first Connect fails; reconnecting works.</summary>
        private class FlakySocket : Socket
        {
            /// <summary>
            /// Counts Reconnect calls; the first test expects 1 after the retry and 2 after the
            /// internet returns.
            /// </summary>
            public int Reconnects;
            public int Disconnects;

            public UniRx.IObservable<Unit> Connect(string url, string username, string password)
            {
                // Refusing every plain Connect means the connection can only come up through
                // Reconnect.
                return Observable.Throw<Unit>(new Exception("refused"));
            }

            public UniRx.IObservable<Unit> Reconnect()
            {
                Reconnects++;
                return Observable.ReturnUnit();
            }

            public UniRx.IObservable<string> MessagesStream() { return new Subject<string>(); }
            public void Send(Request request) { }
            public UniRx.IObservable<Unit> CloseStream() { return new Subject<Unit>(); }
            public void Disconnect() { Disconnects++; }
            public void ClearCache() { }
        }

        private class Pong : PingService
        {
            public UniRx.IObservable<Unit> Ping() { return Observable.ReturnUnit(); }
        }

        private class Internet : InternetNotifier
        {
            private readonly Subject<bool> changes = new Subject<bool>();
            private bool online = true;

            public void Set(bool value)
            {
                // The flag is set before the notification, so a subscriber that calls IsConnected
                // while handling it already reads the new value.
                online = value;
                changes.OnNext(value);
            }

            public UniRx.IObservable<bool> GetConnectionObservable() { return changes; }
            public bool IsConnected() { return online; }
        }
    }
}
