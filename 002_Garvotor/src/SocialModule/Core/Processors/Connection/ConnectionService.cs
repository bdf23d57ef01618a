/*
 * Keeps a socket session alive and publishes its state as a ConnectionStatus property. A
 * successful connect or reconnect starts a ping loop and a watch for internet loss. Any failed
 * attempt or missed pong goes to OnConnectException, which retries at once while the notifier
 * reports internet and otherwise waits for internet to return. Losing app focus tears down pings,
 * retries and internet watching and disconnects the socket; regaining focus starts a reconnect.
 */
using System;

using SocialModule.Core.Infraestructure.Connection;
using SocialModule.Core.Infraestructure.Messages;
using SocialModule.Core.Domain.Connections;

using Functional.Maybe;

using UniRx;

namespace SocialModule.Core.Processors.Connection
{
    public class ConnectionService
    {
        private readonly Socket socket;
        private readonly PingService pingService;
        private readonly IScheduler asyncConversions;
        private readonly IScheduler timeBasedOperations;
        private readonly IScheduler mainThread;
        private readonly InternetNotifier internetNotifier;

        private bool reconnectionEnabled;

        /// <summary>
        /// Milliseconds between pings, so a ping every 5 seconds after the immediate first one.
        /// </summary>
        const double PingTime = 5000;
        /// <summary>
        /// Milliseconds a connect or reconnect attempt may take before Timeout fails it: 2 seconds.
        /// </summary>
        const double ReconnectionTime = 2000;

        /// <summary>
        /// Each of these holds one live subscription; the old one is disposed before a new one is
        /// stored, through the null-tolerant Dispose helper.
        /// </summary>
        private IDisposable pingDisposable;
        private IDisposable reconnectionDisposable;
        private IDisposable connectDisposable;
        private IDisposable internetDisposable;
        /// <summary>
        /// Nothing until Connect and again after Disconnect or a failed connect; Connect checks it
        /// to skip repeated calls.
        /// </summary>
        private Maybe<ConnectionCredentials> connectionCredentials;
		private ReactiveProperty<ConnectionStatus> connectionStatus = new ReactiveProperty<ConnectionStatus>(ConnectionStatus.Disconnected);
        private CompositeDisposable focusDisposables;

        public ConnectionService(Socket socket, PingService pingService, IScheduler asyncConversions, IScheduler timeBasedOperations
            , IScheduler mainThread, InternetNotifier internetNotifier)
        {
            this.socket = socket;
            this.pingService = pingService;
            this.asyncConversions = asyncConversions;
            this.timeBasedOperations = timeBasedOperations;
            this.mainThread = mainThread;
            this.internetNotifier = internetNotifier;
        }

        public void Connect(string url, string username, string password)
        {
            var credentials = new ConnectionCredentials(url, username, password);
            // Returns at once when the stored credentials equal the new ones under
            // ConnectionCredentials.Equals.
            if (connectionCredentials.IsSomething() && connectionCredentials.Value.Equals(credentials)) return;

            // Credentials are stored before the socket call and cleared again when the sequence
            // fails, so the duplicate guard holds while a connect is in flight or established.
            connectionCredentials = credentials.ToMaybe();
            // The socket call runs on asyncConversions and is handled on mainThread; taking over 2
            // seconds raises a Timeout error, which clears the credentials in DoOnError and then
            // reaches OnConnectException.
            connectDisposable = socket.Connect(url, username, password)
				.Timeout(GetNextReconnectionTimeSpan(), timeBasedOperations)
				.SubscribeOn(asyncConversions)
				.ObserveOn(mainThread)
				.DoOnError(_ => connectionCredentials = Maybe<ConnectionCredentials>.Nothing)
				.Subscribe(_ => OnConnectionSuccess(), exception => OnConnectException());

            ListenApplicationPause();
        }

        private void ListenApplicationPause()
        {
            if (!UnityEngine.Application.isPlaying) return;

            // Disposing the previous listener first keeps a repeated Connect from reacting twice
            // to one focus change.
            Dispose(focusDisposables);
            focusDisposables = new CompositeDisposable
            {
                Observable.EveryApplicationFocus().Subscribe(value =>
                {
                    if (value)
                    {
                        UnityEngine.Debug.Log("Focus in > Reconnect WebSocket");
                        SetConnectingStatus();
                        StartTryingReconnect();
                    }
                    else
                    {
                        // The credentials stay stored and the status is Disconnected rather than
                        // Closed, so the next focus-in resumes through socket.Reconnect.
                        UnityEngine.Debug.Log("Focus out > Disconnect WebSocket");
                        StopPingSending();
                        StopTryingReconnect();
                        UnsubscribeInternetConnectionState();
                        SetDisconnectedStatus();
                        socket.Disconnect();
                    }
                })
            };
        }

        private void OnConnectionSuccess()
        {
            SetConnectedStatus();
            StartPingSending();
            ListenInternetUnavailable();
        }

        void OnConnectException()
        {
            // With internet present the retry starts immediately; since each attempt is bounded by
            // the 2-second timeout, a server that never answers gets one attempt roughly every 2
            // seconds.
            if (internetNotifier.IsConnected())
            {
                SetConnectingStatus();
                StartTryingReconnect();
            }
            else
            {
                SetDisconnectedStatus();
                ListenInternetAvailable();
            }

        }

        void ListenInternetUnavailable()
        {
            // Reassigning internetDisposable replaces the opposite watch from
            // ListenInternetAvailable, so only one of the two is active.
            Dispose(internetDisposable);
            internetDisposable = internetNotifier.GetConnectionObservable()
                .Where(hasInternet => !hasInternet)
                .Subscribe(_ =>
                {
                    // Disconnect clears the credentials, the focus listener and this very
                    // subscription and sets Closed; ListenInternetAvailable then installs a fresh
                    // watch that reconnects.
                    Disconnect();
                    ListenInternetAvailable();
                });
        }

        private void ListenInternetAvailable()
        {
            Dispose(internetDisposable);
            internetDisposable = internetNotifier.GetConnectionObservable()
                .Where(hasInternet => hasInternet)
                .Subscribe(_ => StartTryingReconnect());
        }

        private void StartPingSending()
        {
            Dispose(pingDisposable);
            // StartWith(0) sends the first ping immediately; each ping must answer within 3
            // seconds, timed on the default scheduler, or the Timeout error ends the whole loop in
            // OnPongTimeout.
            pingDisposable = Observable.Interval(TimeSpan.FromMilliseconds(PingTime), timeBasedOperations).StartWith(0)
                .SelectMany(value => pingService.Ping().Timeout(TimeSpan.FromSeconds(3)))
                .Subscribe(_ => { }, OnPongTimeout);
        }

        void Dispose(IDisposable disposable)
        {
            if (disposable == null) return;
            disposable.Dispose();
        }

        private void OnPongTimeout(Exception error)
        {
            // A missed pong is treated like a failed connect once the loop is stopped.
            StopPingSending();
            OnConnectException();
        }

        public void Disconnect()
        {
            // Clearing the credentials first lets a later Connect with the same values go through.
            connectionCredentials = Maybe<ConnectionCredentials>.Nothing;

            Dispose(focusDisposables);
            Dispose(connectDisposable);
            StopPingSending();
            StopTryingReconnect();
            UnsubscribeInternetConnectionState();
            SetClosedStatus();
            socket.Disconnect();
        }

        private void StopPingSending()
        {
            Dispose(pingDisposable);
        }

        private void StartTryingReconnect()
        {
            StopTryingReconnect();
            // Unlike Connect, no SubscribeOn or ObserveOn is applied, so the callbacks run on
            // whichever thread the reconnect or its timeout emits on.
            reconnectionDisposable = socket.Reconnect()
                .Timeout(GetNextReconnectionTimeSpan(), timeBasedOperations)
                .Subscribe(
                    _ => OnConnectionSuccess(),
                    t => OnConnectException()
                );
        }

        private TimeSpan GetNextReconnectionTimeSpan()
        {
            return TimeSpan.FromMilliseconds(ReconnectionTime);
        }

        private void UnsubscribeInternetConnectionState()
        {
            Dispose(internetDisposable);
        }

        void StopTryingReconnect()
        {
            Dispose(reconnectionDisposable);
        }

        void SetConnectingStatus()
        {
            connectionStatus.Value = ConnectionStatus.Connecting;
        }

        void SetConnectedStatus()
        {
            connectionStatus.Value = ConnectionStatus.Connected;
        }

        void SetDisconnectedStatus()
        {
            connectionStatus.Value = ConnectionStatus.Disconnected;
        }

        void SetClosedStatus()
        {
            connectionStatus.Value = ConnectionStatus.Closed;
        }

        public UniRx.IObservable<ConnectionStatus> GetConnectionStatusObservable()
        {
            return connectionStatus;
        }

        public bool IsConnected()
        {
            // Only Connected counts; Connecting, Disconnected and Closed all give false.
            return ConnectionStatus.Connected.Equals(connectionStatus.Value);
        }
    }
}
