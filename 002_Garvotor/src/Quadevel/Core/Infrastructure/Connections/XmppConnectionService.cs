/*
 * Keeps an XMPP session alive. Connect caches credentials, starts an attempt and watches internet
 * connectivity. Each attempt marks connectingSince and arms a five-second watchdog;
 * OnXMPPConnected clears that mark, resets the backoff and starts a ten-second ping loop. Failed
 * attempts, severe XMPP errors and failed pings schedule backoff retries, losing internet
 * disconnects, and regaining it retries. Every retry timer is gated by
 * GetConnectionState().ShouldReconnect. The timer handles are shared fields that Disconnect
 * disposes; the connectivity subscription outlives Disconnect and is dropped only by
 * DisconnectAndClearCredentials.
 */
using System;
using System.Xml.Serialization;
using Quadevel.Core.Configurations;
using Quadevel.Core.Infrastructure.Connections.Reconnection;
using Quadevel.Core.Infrastructure.XMPP.Ping;
using Quadevel.Core.Utils;
using Quadevel.Core.Domain.Connections;
using Quadevel.Core.Domain;
using Functional.Maybe;
using UniRx;
using Ubiety;
using Ubiety.Common;
using Ubiety.Core.Iq;
using Ubiety.States;
using Ubiety.Infrastructure;
using Quadevel.Core.Events;
using Quadevel.Core.Infrastructure.Utils;
using Quadevel.Core.Events.Params;

namespace Quadevel.Core.Infrastructure.Connections
{
    public class XmppConnectionService : ConnectionService
    {
        private readonly Subject<bool> ConnectionChanged = new Subject<bool>();
        private const int PingIntervalTimeInMilliseconds = 10000;
        private const int TimeOutInSeconds = 5;
        /// <summary>
        /// DateTime.MinValue means no attempt is in progress; any other value is the UTC start of
        /// the current attempt.
        /// </summary>
        private DateTime connectingSince = DateTime.MinValue;

        private readonly IObserver<ConnectionEvent> connectionObserver;
        private readonly ICoreEvents coreEvents;
        private readonly InternetNotifier internetNotifier;
        private readonly Xmpp xmpp;
        private readonly ReconnectionPolicy reconnectionPolicy;
        private readonly PingService pingService;
        private IDisposable internetDisposable;
        /// <summary>
        /// Cached from the last Connect and copied into xmpp.Settings on each attempt; set to
        /// Nothing once credentials are cleared.
        /// </summary>
        private Maybe<JID> UserId;
        private Maybe<string> Password;
        private IDisposable pingDisposable;
        private IDisposable internetNotifierDisposable;
        private bool internetConnectionAvailable;
        private IDisposable timeOutReconnectionDisposable;
        private IDisposable reconnectionDisposable;
        private IDisposable deferredConnectDisposable;

        public XmppConnectionService(Xmpp xmpp, InternetNotifier internetNotifier, IObserver<ConnectionEvent> connectionObserver, ReconnectionPolicy reconnectionPolicy, ICoreEvents coreEvents, PingService pingService)
        {
            this.xmpp = xmpp;
            this.internetNotifier = internetNotifier;
            this.connectionObserver = connectionObserver;
            this.reconnectionPolicy = reconnectionPolicy;
            this.coreEvents = coreEvents;
            this.pingService = pingService;
            this.xmpp.OnError += OnXMPPError;
            this.xmpp.OnConnected += OnXMPPConnected;
        }

        private bool IsConencting
        {
            // Connecting only within five seconds of the attempt's start. An attempt started at
            // 10:00:00 is connecting at 10:00:03 but not at 10:00:06, even with no result, so the
            // watchdog and retries treat a stalled attempt as over.
            get { return !connectingSince.Equals(DateTime.MinValue) && connectingSince.AddSeconds(TimeOutInSeconds) > DateTime.UtcNow; }
        }
        public void Connect(string user, string password)
        {
            UserId = new JID(XmppConfiguration.BuildUser(user),
                         XmppConfiguration.Endpoint,
                         XmppConfiguration.ResourceId).ToMaybe();
            Password = password.ToMaybe();
            // When the protocol is in its disconnected state, the attempt is deferred by two
            // seconds. Any pending deferred attempt is cancelled first, so repeated Connect calls
            // leave only one scheduled.
            if (ProtocolState.State is DisconnectState)
            {
                Dispose(deferredConnectDisposable);
                deferredConnectDisposable = Observable.Timer(TimeSpan.FromSeconds(2)).SelectMany(_ => Observable.Start(DoConnect)).Subscribe();
            }
            else
            {
                DoConnect();
            }
            // Every Connect replaces the previous connectivity subscription.
            StartListenToConnection();
        }

        private void StartListenToConnection()
        {
            // Seeded before subscribing, so the state the notifier replays matches it and is
            // ignored by OnConnectivityChanged.
            internetConnectionAvailable = internetNotifier.IsConnected();
            Dispose(internetNotifierDisposable);
            internetNotifierDisposable = internetNotifier.GetConnectionObservable().Subscribe(OnConnectivityChanged);
        }

        public void Disconnect()
        {
            // The unauthenticated event and xmpp.Disconnect happen only when not already
            // disconnected. The timers below are cancelled in every case, so no pending retry,
            // watchdog or deferred connect fires afterwards.
            if (!ProtocolState.IsDisconnected())
            {
                connectionObserver.OnNext(ConnectionEvent.UnauthenticatedEvent);
                xmpp.Disconnect();
            }
            ConnectionChanged.OnNext(false);
            Dispose(deferredConnectDisposable);
            Dispose(pingDisposable);
            Dispose(timeOutReconnectionDisposable);
            Dispose(reconnectionDisposable);
        }

        /// <summary>
        /// Null-safe because each handle stays null until its first timer or subscription is
        /// created.
        /// </summary>
        private void Dispose(IDisposable disposable)
        {
            if (disposable != null)
            {
                disposable.Dispose();
            }
        }
        public bool IsConnected()
        {
            return xmpp.Connected;
        }

        public void DisconnectAndClearCredentials()
        {
            Disconnect();
            // Unlike Disconnect, also stops listening to connectivity, so regaining internet no
            // longer triggers a retry; stored and cached credentials are then cleared.
            Dispose(internetNotifierDisposable);
            Configuration.ClearCredentials();
            ClearCachedCredentials();
        }

        private void ClearCachedCredentials()
        {
            UserId = Maybe<JID>.Nothing;
            Password = Maybe<string>.Nothing;
        }

        private void DoConnect()
        {
            try
            {
                QuadeVelLog.Info(this, "DoConnect");
                // Credentials go into the settings before connecting. connectingSince is set
                // before Connect so that IsConencting is true, and ShouldReconnect false, while
                // the attempt runs.
                UpdateCredentials();
                connectingSince = DateTime.UtcNow;
                ProtocolState.Disconnect();
                xmpp.Connect();
                TimeOutReconnection();
            }
            catch (Exception error)
            {
                // Clearing the mark lets ShouldReconnect become true, so the backoff retry
                // scheduled next is not filtered out.
                connectingSince = DateTime.MinValue;
                QuadeVelLog.Exception(this, error);
                TryReconnection();
            }
        }

        private void UpdateCredentials()
        {
            // Each Do runs only when a value is present; with Nothing, the settings keep whatever
            // they held before.
            UserId.Do(id =>
            {
                xmpp.Settings.Id = id;
            });
            Password.Do(pass =>
            {
                xmpp.Settings.Password = pass;
            });
        }

        private void TimeOutReconnection()
        {
            // After five seconds, if credentials exist and the attempt neither connected nor is
            // still marked connecting, the session is torn down and a fresh attempt starts, which
            // arms its own watchdog. A connected session is filtered out.
            timeOutReconnectionDisposable = Observable.Timer(TimeSpan.FromSeconds(TimeOutInSeconds))
                                                      .Where((_) => GetConnectionState().ShouldReconnect)
                                                      .Subscribe((_) =>
                                                            {
                                                                QuadeVelLog.Info(this, "TimeOutReconnection called");
                                                                Disconnect();
                                                                DoConnect();
                                                            });
        }

        private void TryReconnection()
        {
            // Each call advances the policy, so consecutive failures wait 1, 2, 3, 5 seconds and
            // so on until a reset. The timer runs DoConnect only if ShouldReconnect still holds
            // when it fires.
            long reconnectionTime = reconnectionPolicy.Next();
            reconnectionDisposable = Observable.Timer(TimeSpan.FromSeconds(reconnectionTime))
                                               .Where((_) => GetConnectionState().ShouldReconnect)
                                               .DoOnSubscribe(() => QuadeVelLog.Info(this, "Next reconnection in " + reconnectionTime))
                                               .Subscribe((_) => DoConnect());
        }

        /// <summary>
        /// The notifier replays its last state to a new subscriber: only a change of state reconnects
        /// or disconnects, so the replayed "connected" starts no second connect beside Connect's own.
        /// </summary>
        private void OnConnectivityChanged(bool connected)
        {
            if (connected == internetConnectionAvailable)
            {
                return;
            }
            internetConnectionAvailable = connected;
            if (connected)
            {
                QuadeVelLog.Info(this, "The internet connection is back");
                // Resetting the policy makes the first retry after internet returns wait one
                // second.
                reconnectionPolicy.Reset();
                TryReconnection();
            }
            else
            {
                QuadeVelLog.Info(this, "The internet connection is gone");
                // Disconnect cancels the timers but keeps the connectivity subscription, so a
                // later return of internet is still seen.
                Disconnect();
            }
        }

        public QuadeVelConnectionState GetConnectionState()
        {
            // Internet state is queried live here rather than taken from
            // internetConnectionAvailable.
            return new QuadeVelConnectionState(internetNotifier.IsConnected(),
                                                    Configuration.HasCredentials(),
                                                    IsConencting,
                                                    xmpp.Connected);
        }
        private void OnXMPPConnected(object sender, EventArgs e)
        {
            // Clears the attempt mark and resets the backoff, so the next failure starts again at
            // a one-second delay.
            connectingSince = DateTime.MinValue;
            reconnectionPolicy.Reset();
            ConnectionChanged.OnNext(true);
            connectionObserver.OnNext(ConnectionEvent.AuthenticatedEvent);
            StartPingServer();
            QuadeVelLog.Info(this, "User Authenticated on Xmpp");
        }

        private void StartPingServer()
        {
            // Pings every ten seconds. Because pings are flattened with SelectMany, the first
            // failed or timed-out ping ends the loop and reaches OnPingFailed.
            pingDisposable = Observable.Interval(TimeSpan.FromMilliseconds(PingIntervalTimeInMilliseconds))
                                .SelectMany(_ => pingService.Ping()).SubscribeOn(Scheduler.DefaultSchedulers.AsyncConversions)
                                .ObserveOn(Scheduler.DefaultSchedulers.AsyncConversions)
                                .Subscribe((_) => { }, OnPingFailed);
        }

        private void OnPingFailed(Exception error)
        {
            QuadeVelLog.Info(this, "OnPingFailed: " + error.Message);
            DoReconnect();
        }

        private void DoReconnect()
        {
            // The mark is cleared first so a stale attempt does not block the retry's
            // ShouldReconnect check. Disconnect then cancels the ping loop and timers before the
            // backoff retry is scheduled.
            connectingSince = DateTime.MinValue;
            Disconnect();
            TryReconnection();
        }
        private void OnXMPPError(object sender, ErrorEventArgs e)
        {
            // Only the Disconnect, Reconnect and Fatal severities reconnect; other errors are
            // ignored here.
            if (MustReconnect(e.Severity))
            {
                TrackStreamClosed(e);
                DoReconnect();
            }
        }

        private bool MustReconnect(ErrorSeverity severity)
        {
            return severity == ErrorSeverity.Disconnect ||
                 severity == ErrorSeverity.Reconnect ||
                 ErrorSeverity.Fatal == severity;
        }

        private void TrackStreamClosed(ErrorEventArgs e)
        {
            // An XmlError type is recorded as a stream closed from the API; every other type is
            // recorded as closed from the client.
            if (e.Type.Equals(ErrorType.XmlError))
            {
                TrackStreamClosedFromApi();
            }
            else
            {
                TrackStreamClosedFromClient();
            }
        }

        private void TrackStreamClosedFromClient()
        {
            coreEvents.OnStreamClosed(StreamClosedEventParams.GetStreamClosedFromClientEventParams());
        }

        private void TrackStreamClosedFromApi()
        {
            coreEvents.OnStreamClosed(StreamClosedEventParams.GetStreamClosedFromAPIEventParams());
        }
    }
}
