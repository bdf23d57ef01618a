/*
 * Keeps one socket session alive and publishes its state through a shared reactive
 * ConnectionStatus. Connect stores the credentials and opens the socket. On success it starts
 * periodic pings and watches for lost internet. A failed connect, a ping timeout or a failed
 * reconnect schedules a retry using the reconnection policy, until the automatic limit is reached.
 * After that only ForceReconnect or regaining application focus tries again. Every timer and
 * subscription is held in a disposable field and replaced or disposed before a new one starts, so
 * at most one of each runs.
 */
using System;
using Functional.Maybe;
using SocialModule.Core.Domain.Connections;
using SocialModule.Core.Infraestructure.Connection;
using SocialModule.Core.Infraestructure.Messages;
using UniRx;
using UnityEngine;

namespace SocialModule.Core.Processors.Connection
{
	public class SocialModuleConnectionService : ConnectionService
	{
		/// <summary>
		/// The 2000 ms limit applies both to the initial Connect and to each Reconnect in
		/// TryReconnect.
		/// </summary>
		private static readonly TimeSpan Timeout = TimeSpan.FromMilliseconds(2000);
		private readonly Socket socket;
		private readonly PingService pingService;
		private readonly IScheduler asyncConversions;
		private readonly IScheduler timeBasedOperations;
		private readonly IScheduler mainThread;
		private readonly InternetNotifier internetNotifier;
		private readonly ReconnectionPolicy reconnectionPolicy;
		private readonly int automaticReconnectionLimit;
		private readonly IReactiveProperty<ConnectionStatus> connectionStatus;

		private bool reconnectionEnabled;
		/// <summary>
		/// Ping interval in milliseconds; each ping must answer within 3 s or the session is
		/// treated as failed.
		/// </summary>
		private const double PingTime = 5000;
		private IDisposable pingDisposable;
		private IDisposable reconnectionDisposable;
		private IDisposable internetDisposable;
		/// <summary>
		/// Nothing means no connect is requested; Connect compares against this to skip duplicate
		/// calls, and Disconnect resets it.
		/// </summary>
		private Maybe<ConnectionCredentials> connectionCredentials;
		private CompositeDisposable focusDisposables;

		public SocialModuleConnectionService(
			Socket socket,
			PingService pingService,
			IScheduler asyncConversions, 
			IScheduler timeBasedOperations,
			IScheduler mainThread,
			InternetNotifier internetNotifier,
			ReconnectionPolicy reconnectionPolicy,
			int automaticReconnectionLimit,
			IReactiveProperty<ConnectionStatus> connectionStatus
		)
		{
			this.connectionStatus = connectionStatus;
			this.socket = socket;
			this.pingService = pingService;
			this.asyncConversions = asyncConversions;
			this.timeBasedOperations = timeBasedOperations;
			this.mainThread = mainThread;
			this.internetNotifier = internetNotifier;
			this.reconnectionPolicy = reconnectionPolicy;
			this.automaticReconnectionLimit = automaticReconnectionLimit;
		}

		public void Connect(string url, string username, string password)
		{
			ConnectionCredentials credentials = new ConnectionCredentials(url, username, password);

			// Calling Connect again with equal url, username and password while a session is
			// stored does nothing, including not re-registering the focus listener.
			if (connectionCredentials.IsSomething() && connectionCredentials.Value.Equals(credentials))
				return;

			// Credentials are stored before the socket call and cleared again when the sequence
			// fails, so the early return above holds while a connect is in flight or established.
			connectionCredentials = credentials.ToMaybe();
			// Timeout raises an error if the socket sends nothing within 2 s. That error, like a
			// connect error, clears the credentials and goes to OnConnectException, which
			// schedules automatic retries.
			socket
				.Connect(url, username, password)
				.Do(_ => connectionCredentials = credentials.ToMaybe())
				.Do(_ => SetConnectingStatus())
				.Timeout(Timeout, timeBasedOperations)
				.SubscribeOn(asyncConversions)
				.ObserveOn(mainThread)
				.DoOnError(_ => connectionCredentials = Maybe<ConnectionCredentials>.Nothing)
				.Subscribe(_ => OnConnectionSuccess(), exception => OnConnectException());
			
			// Registered right away, without waiting for the connect result, so focus changes
			// during the attempt are already handled.
			ListenApplicationPause();
		}

		private void ListenApplicationPause()
		{
			// Focus events only exist in play mode, so edit-mode callers get no focus listener.
			if (!Application.isPlaying)
			{
				return;
			}

			// Replaces any earlier listener so repeated Connect calls do not stack focus handlers.
			Dispose(focusDisposables);
			focusDisposables = new CompositeDisposable
			{
				Observable.EveryApplicationFocus().Subscribe(value =>
				{
					// Losing focus drops the socket but keeps the credentials and this listener.
					// Regaining focus resets the policy and reconnects.
					if (value)
						ForceReconnect();
					else
						DisconnectSocket();
				})
			};
		}

		private void DisconnectSocket()
		{
			StopPingSending();
			StopTryingReconnect();
			UnsubscribeInternetConnectionState();
			// The status changes to Disconnected before the socket is closed, so status observers
			// see it first.
			SetDisconnectedStatus();
			socket.Disconnect();
		}

		private void OnConnectionSuccess()
		{
			SetConnectedStatus();
			StartPingSending();
			// Internet monitoring starts only once connected; DisconnectSocket stops it again.
			ListenInternetUnavailable();
		}

		private void OnConnectException()
		{
			// needsForce is false because automatic retries are still pending here.
			SetConnectionFailedStatus(false);
			StartTryingReconnect();
		}

		private void ListenInternetUnavailable()
		{
			Dispose(internetDisposable);
			internetDisposable = internetNotifier.GetConnectionObservable()
				.Where(hasInternet => !hasInternet)
				.Subscribe(_ =>
			{
				// Disconnect clears the credentials and the focus listener. The status set next
				// replaces Disconnected, so observers end on InternetUnreachable with needsForce
				// true.
				Disconnect();
				SetInternetUnreachableStatus(true);
			});
		}

		private void StartPingSending()
		{
			Dispose(pingDisposable);
			// StartWith(0) sends the first ping at once, then every 5 s. SelectMany lets a slow
			// ping overlap the next one. Any ping error, not only a timeout, ends the loop through
			// OnPongTimeout.
			pingDisposable = Observable
				.Interval(TimeSpan.FromMilliseconds(PingTime), timeBasedOperations)
				.StartWith(0)
				.SelectMany(value 
					=> pingService.Ping().Timeout(TimeSpan.FromSeconds(3)))
				.Subscribe(_ 
					=> { }, 
				exception => OnPongTimeout(exception));
		}
		

		private void OnPongTimeout(Exception error)
		{
			// The ping loop is stopped before the retry path starts, so it restarts only on the
			// next successful connection.
			StopPingSending();
			OnConnectException();
		}

		public void Disconnect()
		{
			// Clearing the credentials lets a later Connect with the same values go through
			// instead of returning early.
			connectionCredentials = Maybe<ConnectionCredentials>.Nothing;
			Dispose(focusDisposables);
			DisconnectSocket();
		}

		public void ForceReconnect()
		{
			// The policy is reset before scheduling, so the limit check in
			// GetNextReconnectionTimeSpan runs against the reset policy.
			reconnectionPolicy.Reset();
			StartTryingReconnect();
		}

		private void StopPingSending()
		{
			Dispose(pingDisposable);
		}

		private void StartTryingReconnect()
		{
			StopTryingReconnect();
			// If the limit is reached, no timer is scheduled. The current status is only flagged
			// NeedsForce and stays there until ForceReconnect.
			GetNextReconnectionTimeSpan()
				.Match(time =>
				{
					// The delay is truncated to whole seconds for display, e.g. 2.5 s shows as 2.
					SetWaitingReconnectStatus((int)time.TotalSeconds);
					reconnectionDisposable = Observable.Timer(time, timeBasedOperations)
						.Do(_ => SetConnectingStatus())
						.Subscribe(_ => TryReconnect());
				}, SetNeedsForceStatus);
		}

		private void TryReconnect()
		{
			if (internetNotifier.IsConnected())
			{
				// Overwrites the timer disposable, so StopTryingReconnect also cancels an
				// in-flight reconnect.
				reconnectionDisposable = socket
					.Reconnect()
					.Timeout(Timeout, timeBasedOperations)
					.Subscribe(_ => OnConnectionSuccess(), t => OnConnectException());
			}
			else
			{
				SetInternetUnreachableStatus(false);
				// Without internet the socket is not touched. Another wait is scheduled through
				// the same limit check.
				StartTryingReconnect();
			}
		}

		private Maybe<TimeSpan> GetNextReconnectionTimeSpan()
		{
			// The count is compared before Next is called. With a limit of 3, counts 0, 1 and 2
			// produce a delay in seconds from Next, and a count of 3 gives Nothing.
			return reconnectionPolicy.GetCount() < automaticReconnectionLimit
				? TimeSpan.FromSeconds(reconnectionPolicy.Next()).ToMaybe()
				: Maybe<TimeSpan>.Nothing;
		}

		private void UnsubscribeInternetConnectionState()
		{
			Dispose(internetDisposable);
		}

		private void StopTryingReconnect()
		{
			Dispose(reconnectionDisposable);
		}

		private void SetConnectingStatus()
		{
			connectionStatus.Value = ConnectionStatus.Connecting();
		}

		private void SetWaitingReconnectStatus(int timeInSeconds)
		{
			connectionStatus.Value = ConnectionStatus.WaitingReconnect(timeInSeconds);
		}

		private void SetConnectedStatus()
		{
			connectionStatus.Value = ConnectionStatus.Connected();
		}

		private void SetDisconnectedStatus()
		{
			connectionStatus.Value = ConnectionStatus.Disconnected();
		}

		private void SetConnectionFailedStatus(bool needsForce)
		{
			connectionStatus.Value = ConnectionStatus.ConnectionFailed(needsForce);
		}

		private void SetInternetUnreachableStatus(bool needsForce)
		{
			connectionStatus.Value = ConnectionStatus.InternetUnreachable(needsForce);
		}

		private void SetNeedsForceStatus()
		{
			// A clone keeps the previous kind, e.g. ConnectionFailed, and changes only the flag.
			// Observers get a new instance instead of a mutation of the one they already hold.
			var value = connectionStatus.Value.Clone();
			value.NeedsForce = true;
			connectionStatus.Value = value;
		}

		public IObservable<ConnectionStatus> GetConnectionStatusObservable()
		{
			return connectionStatus;
		}

		public bool IsConnected()
		{
			// Reports false while the property has no value yet.
			return connectionStatus.HasValue && connectionStatus.Value.IsConnected();
		}

		private static void Dispose(IDisposable disposable)
		{
			// The disposable fields are null until first use, so every stop call works before any
			// start.
			if (disposable == null)
			{
				return;
			}
            
			disposable.Dispose();
		}
	}
}
