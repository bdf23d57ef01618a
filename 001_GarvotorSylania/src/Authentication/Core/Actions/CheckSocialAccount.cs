/*
 * Logs the player into Facebook and asks the backend whether that Facebook account is already tied
 * to an email. It returns the answer together with the Facebook id, token and full name. Execute
 * chains the Facebook login into CheckAccount, and the wrapped result is what LinkSocialAccount
 * later takes.
 */
using System;
using Garvotor.Sylania.Authentication.Core.Actions.Messages;
using Garvotor.Sylania.Authentication.Core.Domain;
using Garvotor.Sylania.Authentication.Core.Infrastructure;
using Garvotor.Sylania.Authentication.Core.Infrastructure.Response;
using Garvotor.Sylania.Shared.Core;
using Functional.Maybe;
using UniRx;

namespace Garvotor.Sylania.Authentication.Core.Actions
{
	public class CheckSocialAccount
	{
		private readonly FacebookGateway facebookGateway;
		private readonly AuthenticationGateway authenticationGateway;
		private readonly IObserver<Exception> errorPublisher;

		/// <summary>
		/// Leaves every dependency null, so Execute fails on such an instance unless it is
		/// overridden.
		/// </summary>
		protected CheckSocialAccount()
		{
		}

		public CheckSocialAccount(
			FacebookGateway facebookGateway,
			AuthenticationGateway authenticationGateway,
			IObserver<Exception> errorPublisher
		)
		{
			this.facebookGateway = facebookGateway;
			this.authenticationGateway = authenticationGateway;
			this.errorPublisher = errorPublisher;
		}

		public virtual IObservable<SocialAccountLinkInfo> Execute()
		{
			// Results with a null or empty token are dropped, so the stream can complete without
			// emitting; the backend check is sent with the fixed provider name "facebook".
			return facebookGateway
				.LogIn()
				.Where(result => !string.IsNullOrEmpty(result.accessToken))
				.SelectMany(result => CheckAccount(result))
				.PublishError(errorPublisher);
		}

		private IObservable<SocialAccountLinkInfo> CheckAccount(FacebookLoginResult loginResult)
		{
			return authenticationGateway
				.CheckSocialAccount(loginResult.userId, "facebook", loginResult.accessToken)
				.Select(result => new SocialAccountLinkInfo(result, loginResult.userId, loginResult.accessToken, loginResult.fullName));
		}
	}
}
