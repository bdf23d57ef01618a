/*
 * Receives Firebase push messages on Android and exposes them as reactive streams. Register starts
 * the Android receiver and checks Firebase dependencies; only when they are available does it hook
 * token delivery, and each token is saved and pushed to the observable it returns. The receiver
 * callbacks are set at once, without waiting for that check. They turn each message into a
 * Notification and feed one of two replay subjects, one for foreground messages and one for taps.
 */
using System;
using Firebase;
using UniRx;
using Firebase.Messaging;
using Functional.Maybe;
using UnityEngine;
using Garvotor.Sylania.Notifications.Core;
using Newtonsoft.Json.Linq;
using MessageReceivedEventArgs = Firebase.Messaging.MessageReceivedEventArgs;

namespace Garvotor.Sylania.Notifications.Infrastructure
{
	public class AndroidPushNotifications : PushNotifications
	{
		/// <summary>
		/// A replay subject keeps every notification, so a late subscriber such as
		/// Deeplinking.Execute still gets taps that came before it subscribed.
		/// </summary>
		private readonly ISubject<Notification> tappedNotifications = new ReplaySubject<Notification>();
		private readonly ISubject<Notification> foregroundNotifications = new ReplaySubject<Notification>();

		/// <summary>
		/// This stays Nothing until the first token arrives, and each later token overwrites it.
		/// </summary>
		private Maybe<string> registrationId = Maybe<string>.Nothing;

		/// <summary>
		/// The returned subject never completes, and it emits nothing unless the dependency check
		/// reports Available.
		/// </summary>
		public IObservable<string> Register()
		{
			var future = new Subject<string>();
			
			AndroidFCMReceiver.Initialize();
			
			FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task =>
			{
				var dependencyStatus = task.Result;
				
				if (dependencyStatus == DependencyStatus.Available)
				{
					RegisterCallbacks(future);
				}
				else
				{
					Debug.LogError(
						$"Could not resolve all Firebase dependencies: {dependencyStatus}");
				}
			});

			AndroidFCMReceiver.SetMessageCallback(message =>
			{
				foregroundNotifications.OnNext(Parse(message));
				// A foreground message is marked processed one by one, by its own id, while a tap
				// below clears all shown notifications.
				AndroidFCMReceiver.MarkNotificationAsProcessed(message.NotificationId);
			});

			AndroidFCMReceiver.SetNotificationPressedCallback(message =>
			{
				tappedNotifications.OnNext(Parse(message));
				AndroidFCMReceiver.ClearAllNotifications();
			});

			return future;
		}

		private void RegisterCallbacks(IObserver<string> tokenObserver)
		{
			FirebaseMessaging.TokenReceived += (sender, tokenHolder) =>
			{
				Debug.Log("Firebase - Token received: " + tokenHolder.Token);
				var token = tokenHolder.Token;
				registrationId = token.ToMaybe();
				tokenObserver.OnNext(token);
			};
		}
		
		public Maybe<string> GetRegistrationData()
		{
			return registrationId;
		}

		public IObservable<Notification> TappedNotifications()
		{
			return tappedNotifications;
		}

		public IObservable<Notification> ForegroundNotifications()
		{
			// Each call builds a new throttled view over the shared replay buffer. For example,
			// three messages 0.1 s apart yield only the third, emitted 0.25 s after it.
			return foregroundNotifications.Throttle(TimeSpan.FromSeconds(0.25));
		}

		private Notification Parse(string notificationData)
		{
			var notification = JObject.Parse(notificationData);
			var gameId = notification.SelectToken("gameId").Value<long>();
			var opponentId = notification.SelectToken("opponentId").Value<long>();
			var reason = notification.SelectToken("reason").Value<string>();
			return new Notification(gameId, opponentId, reason.ToNotificationReason());
		}

		private Notification Parse(AndroidFCMReceiver.FCMMessage message)
		{
			// The opponent id is always 0 for messages from the receiver.
			var opponentID = 0;
			return new Notification(message.GameId, opponentID, message.Reason.ToNotificationReason());
		}
	}
}
