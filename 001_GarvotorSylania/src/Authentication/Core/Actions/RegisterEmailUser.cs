/*
 * Registers a new player by email and records registration and time-zone metrics. It then runs the
 * shared post-register step with a non-Facebook profile and grants the initial gold bundle from
 * app settings. The time zone id is read once when Execute is called, and the request and the
 * metric share it. Errors from the chain pass through PublishError with errorPublisher.
 */
using System;
using Garvotor.Sylania.AppSettings.Core.Domain;
using Garvotor.Sylania.AppSettings.Core.Domain.Services;
using Garvotor.Sylania.Authentication.Core.Actions.Messages;
using Garvotor.Sylania.Authentication.Core.Domain;
using Garvotor.Sylania.Authentication.Core.Service;
using Garvotor.Sylania.Inventory.Core.Actions;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.Notifications.Core;
using Garvotor.Sylania.PlayerSettings.Core.Actions;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Infrastructure;
using UniRx;

namespace Garvotor.Sylania.Authentication.Core.Actions
{
	public class RegisterEmailUser
	{
		private readonly AuthenticationGateway authenticationGateway;
		private readonly PushNotifications pushNotifications;
		private readonly Metrics metrics;
		private readonly AuthenticationService authenticationService;
		private readonly RetrieveTimeZone retrieveTimeZone;
		private readonly IObserver<Exception> errorPublisher;
		private readonly AppSettingsService appSettingsService;
		private readonly AddCurrency addCurrency;

		protected RegisterEmailUser()
		{
		}

		public RegisterEmailUser(
			AuthenticationGateway authenticationGateway,
			PushNotifications pushNotifications,
			Metrics metrics,
			AuthenticationService authenticationService,
			RetrieveTimeZone retrieveTimeZone,
			AddCurrency addCurrency,
			AppSettingsService appSettingsService,
			IObserver<Exception> errorPublisher
		)
		{
			this.authenticationGateway = authenticationGateway;
			this.pushNotifications = pushNotifications;
			this.metrics = metrics;
			this.authenticationService = authenticationService;
			this.retrieveTimeZone = retrieveTimeZone;
			this.appSettingsService = appSettingsService;
			this.errorPublisher = errorPublisher;
			this.addCurrency = addCurrency;
		}

		public virtual IObservable<Unit> Execute(string email)
		{
			var timeZoneId = retrieveTimeZone.TimeZoneId();
			// Arguments go in the order email, time zone, push data, unlike the email log-in call.
			// Both metrics fire before post-register starts, so they are recorded even if
			// post-register later fails.
			return authenticationGateway
				.RegisterEmailUser(email, timeZoneId, pushNotifications.GetRegistrationData())
				.Do(userDetails => { metrics.RegisterNewUser(userDetails.Id); })
				.Do(userDetails => { metrics.UserTimeZone(timeZoneId); })
				.SelectMany(
					userDetails =>
						authenticationService.ExecutePostRegister(
							userDetails.Id,
							email,
							UserProfile.NotFromFacebook(userDetails.Id, userDetails.Username, 0)
						)
				).Do(_ =>
				{
					// Gold is granted once per post-register emission, with no new-user check; a
					// post-register failure grants none.
					AddInitialBundleToUser();
				}).PublishError(errorPublisher);
		}

		/// <summary>
		/// Reads app settings at call time and adds their InitialBundle gold under the InitialStock
		/// concept.
		/// </summary>
		private void AddInitialBundleToUser()
		{
			var appSettings = appSettingsService.Get();
			addCurrency.Execute(Currency.Gold, appSettings.InitialBundle.Gold, AddCurrency.Concept.InitialStock);
		}
	}
}
