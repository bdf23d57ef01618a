/*
 * Links a Facebook account to the current player on the backend, then stores the returned identity
 * locally, records a metric and clears the friend cache. Execute sends the link info from
 * CheckSocialAccount together with push registration data and emits one Unit per success after a
 * fixed wait.
 */
using System;
using Garvotor.Sylania.Authentication.Core.Actions.Messages;
using Garvotor.Sylania.Authentication.Core.Domain;
using Garvotor.Sylania.Authentication.Core.Infrastructure.Response;
using Garvotor.Sylania.Friends.Core.Domain;
using Garvotor.Sylania.Notifications.Core;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Infrastructure;
using UniRx;

namespace Garvotor.Sylania.Authentication.Core.Actions
{
	public class LinkSocialAccount
	{
		private readonly AuthenticationGateway authenticationGateway;
		private readonly PlayerDetails playerDetails;
		private readonly PushNotifications pushNotifications;
		private readonly FriendService friendService;
		private readonly Metrics metrics;
		private readonly IObserver<Exception> errorPublisher;

		protected LinkSocialAccount()
		{
		}

		public LinkSocialAccount(
			AuthenticationGateway authenticationGateway,
			PlayerDetails playerDetails,
			PushNotifications pushNotifications,
			FriendService friendService,
			Metrics metrics,
			IObserver<Exception> errorPublisher
		)
		{
			this.authenticationGateway = authenticationGateway;
			this.playerDetails = playerDetails;
			this.pushNotifications = pushNotifications;
			this.friendService = friendService;
			this.metrics = metrics;
			this.errorPublisher = errorPublisher;
		}

		public virtual IObservable<Unit> Execute(SocialAccountLinkInfo socialInfo, Metrics.LinkSocialAccountLocation location)
		{
			// First saves the id, the email and a Facebook profile built from the backend username
			// plus the social id and full name from the link info. It then logs the metric for the
			// given location and clears the friend cache. The Unit reaches the subscriber 3.5
			// seconds after each success, once all of that is done.
			return authenticationGateway
				.SocialLink(socialInfo, pushNotifications.GetRegistrationData())
				.Do(
					result =>
					{
						playerDetails.Save(result.Id, result.Email, UserProfile.FromFacebook(result.Id, result.Username, 0, socialInfo.SocialId, socialInfo.FullName, true, true));
						metrics.LinkSocialAccount(location);
					}
				)
				.Do(_ => friendService.ClearCache())
				.Delay(TimeSpan.FromSeconds(3.5))
				.PublishError(errorPublisher)
				.AsUnitObservable();
		}
	}
}
