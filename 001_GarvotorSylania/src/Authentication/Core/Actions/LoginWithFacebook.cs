/*
 * Logs in through Facebook, then signs the player into the backend with the Facebook email, id,
 * language and token plus push and time-zone data. A cancelled Facebook login skips the backend
 * and yields a Cancelled result; otherwise the result carries Success and whether the account is
 * new. Post-login setup, the initial gold bundle for new accounts and the metrics run in a
 * separate subscription started from a Do callback, so the returned stream does not wait for them.
 * The friend cache is cleared for every emitted result, cancelled ones included.
 */
using System;
using Garvotor.Sylania.AppSettings.Core.Domain.Services;
using Garvotor.Sylania.Authentication.Core.Actions.Messages;
using Garvotor.Sylania.Authentication.Core.Domain;
using Garvotor.Sylania.Authentication.Core.Infrastructure;
using Garvotor.Sylania.Authentication.Core.Infrastructure.Response;
using Garvotor.Sylania.Authentication.Core.Service;
using Garvotor.Sylania.Friends.Core.Domain;
using Garvotor.Sylania.Inventory.Core.Actions;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.Notifications.Core;
using Garvotor.Sylania.PlayerSettings.Core.Actions;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Infrastructure;
using UniRx;

namespace Garvotor.Sylania.Authentication.Core.Actions
{
	public class LoginWithFacebook
	{
		private readonly AuthenticationGateway authenticationGateway;
		private readonly FacebookGateway facebookGateway;
		private readonly PushNotifications pushNotifications;
		private readonly Metrics metrics;
		private readonly FriendService friendService;
		private readonly IObserver<Exception> errorPublisher;
		private readonly RetrieveTimeZone retrieveTimeZone;
		private readonly AuthenticationService authenticationService;
		private readonly AppSettingsService appSettingsService;
		private readonly AddCurrency addCurrency;

		protected LoginWithFacebook()
		{
		}

		public LoginWithFacebook(
			AuthenticationGateway authenticationGateway,
			FacebookGateway facebookGateway,
			PushNotifications pushNotifications,
			Metrics metrics,
			FriendService friendService,
			AuthenticationService authenticationService,
			RetrieveTimeZone retrieveTimeZone,
			AppSettingsService appSettingsService,
			AddCurrency addCurrency,
			IObserver<Exception> errorPublisher
		)
		{
			this.authenticationGateway = authenticationGateway;
			this.facebookGateway = facebookGateway;
			this.pushNotifications = pushNotifications;
			this.metrics = metrics;
			this.friendService = friendService;
			this.errorPublisher = errorPublisher;
			this.authenticationService = authenticationService;
			this.retrieveTimeZone = retrieveTimeZone;
			this.appSettingsService = appSettingsService;
			this.addCurrency = addCurrency;
		}

		public virtual IObservable<LoginWithFacebookResult> Execute()
		{
			return facebookGateway
				.LogIn()
				.SelectMany(result => LoginToApiWithFacebookCredentials(result))
				.Do(_ => friendService.ClearCache())
				.PublishError(errorPublisher);
		}

		private IObservable<LoginWithFacebookResult> LoginToApiWithFacebookCredentials(
			FacebookLoginResult facebookLoginResult
		)
		{
			// Returning here means no backend call, no time-zone lookup, and IsNewUser left false.
			if (facebookLoginResult.cancelled)
			{
				return Observable.Return(new LoginWithFacebookResult(Result.Cancelled));
			}

			var timeZoneId = retrieveTimeZone.TimeZoneId();
			// HandleSuccessfullLogin is called once while this chain is built, and the Action it
			// returns runs for each backend result. Cancelled logins returned earlier, so the
			// mapped result is always Success here.
			return authenticationGateway
				.DoSocialLogin(
					facebookLoginResult.email,
					facebookLoginResult.userId,
					facebookLoginResult.language,
					facebookLoginResult.accessToken,
					pushNotifications.GetRegistrationData(),
					timeZoneId)
				.Do(HandleSuccessfullLogin(facebookLoginResult, timeZoneId))
				.Select(socialLoginResult => new LoginWithFacebookResult(facebookLoginResult.cancelled? Result.Cancelled : Result.Success, socialLoginResult.IsNewUser))
				.PublishError(errorPublisher);
		}

		/// <summary>
		/// Returns a callback that builds a Facebook profile and starts post-login for the given
		/// backend result; a cancelled login result makes the callback do nothing.
		/// </summary>
		private Action<SocialLoginResult> HandleSuccessfullLogin(FacebookLoginResult facebookLoginResult, string timeZoneId)
		{
			return socialLoginResult =>
			{
				if (facebookLoginResult.cancelled)
				{
					return;
				}

				var playerDetail =
					UserProfile.FromFacebook(socialLoginResult.Id, socialLoginResult.Username, 0, facebookLoginResult.userId, facebookLoginResult.fullName, true, true);
				// Errors from this inner subscription are passed to errorPublisher.
				authenticationService.ExecutePostLogin(socialLoginResult.Id, socialLoginResult.Email, playerDetail, socialLoginResult.IsNewUser)
					.Do(_ =>
					{
						// Gold is added only for accounts the backend reports as new, after
						// post-login emits and before the metrics.
						if (socialLoginResult.IsNewUser)
						{
							AddInitialBundleToUser();
						}
					})
					.Subscribe(
						_ =>
						{
							// These metrics are logged only when post-login emits; a failure skips
							// them.
							metrics.LinkSocialAccount(Metrics.LinkSocialAccountLocation.Landing);
							metrics.UserTimeZone(timeZoneId);
						},
						error => errorPublisher.OnNext(error)
					);
			};
		}

		/// <summary>
		/// Reads app settings at call time and adds their InitialBundle gold amount under the
		/// InitialStock concept.
		/// </summary>
		private void AddInitialBundleToUser()
		{
			var appSettings = appSettingsService.Get();
			addCurrency.Execute(Currency.Gold, appSettings.InitialBundle.Gold, AddCurrency.Concept.InitialStock);
		}

		/// <summary>
		/// Outcome carried by LoginWithFacebookResult.
		/// </summary>
		public enum Result
		{
			Success, Cancelled
		}
	}
}
