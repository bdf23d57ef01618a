/*
 * Logs a player in with email and password, runs the shared post-login step, then clears the
 * friend cache and records the time zone. The time zone id is read once when Execute is called, so
 * the request and the metric use the same value even if subscription starts later. No error
 * publisher is attached here, so failures reach the subscriber directly.
 */
using System;
using Garvotor.Sylania.Authentication.Core.Actions.Messages;
using Garvotor.Sylania.Authentication.Core.Domain;
using Garvotor.Sylania.Authentication.Core.Service;
using Garvotor.Sylania.Notifications.Core;
using Garvotor.Sylania.PlayerSettings.Core.Actions;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Infrastructure;
using Functional.Maybe;
using UniRx;

namespace Garvotor.Sylania.Authentication.Core.Actions
{
	public class LogInWithEmail
	{
		private readonly AuthenticationGateway authenticationGateway;
		private readonly PushNotifications pushNotifications;
		private readonly Friends.Core.Domain.FriendService friendService;
		private readonly AuthenticationService authenticationService;
		private readonly RetrieveTimeZone retrieveTimeZone;
		private readonly Metrics metrics;
		private readonly PlayerDetails playerDetails;

		/// <summary>
		/// Leaves every dependency null, so Execute fails on such an instance unless it is
		/// overridden.
		/// </summary>
		public LogInWithEmail()
		{
		}

		public LogInWithEmail(
			AuthenticationGateway authenticationGateway,
			PushNotifications pushNotifications,
			Friends.Core.Domain.FriendService friendService,
			AuthenticationService authenticationService,
			RetrieveTimeZone retrieveTimeZone,
			Metrics metrics,
			PlayerDetails playerDetails
		)
		{
			this.authenticationGateway = authenticationGateway;
			this.pushNotifications = pushNotifications;
			this.friendService = friendService;
			this.authenticationService = authenticationService;
			this.retrieveTimeZone = retrieveTimeZone;
			this.metrics = metrics;
			this.playerDetails = playerDetails;
		}


		/// <summary>
		/// password defaults to an empty string, so callers may omit it.
		/// </summary>
		public virtual IObservable<Unit> Execute(string email, string password = "")
		{
			var timeZoneId = retrieveTimeZone.TimeZoneId();
			return authenticationGateway.LogInWithEmail(email, password, pushNotifications.GetRegistrationData(), timeZoneId)
				.SelectMany(loginDetail => HandleSuccessfulLogin(email, loginDetail))
				.Do(_ => friendService.ClearCache())
				.Do(__ => metrics.UserTimeZone(timeZoneId));
		}

		/// <summary>
		/// Builds a non-Facebook profile, stores whether the account has a password, and returns
		/// the post-login observable. Through SelectMany, the cache clear and the time-zone metric
		/// run on each item it emits.
		/// </summary>
		private IObservable<Unit> HandleSuccessfulLogin(string email, LoginDetail loginDetail)
		{
			var playerDetail = UserProfile.NotFromFacebook(loginDetail.Id, loginDetail.Username, 0);
			// Kept with the log-in, so a password set on another device lets the player log out here.
			playerDetails.SetHasPassword(loginDetail.HasPassword);
			return authenticationService.ExecutePostLogin(loginDetail.Id, email, playerDetail, loginDetail.IsNewUser);
		}
	}
}
