/*
 * Unlinks the player's social account through the gateway and, once the gateway emits, clears the
 * friend cache, overwrites the saved player profile with a non-Facebook one and records a metric.
 * The replacement profile is built from the player's current id and display name before the
 * gateway call starts, and is saved only from inside the success callback.
 */
using Garvotor.Sylania.Authentication.Core.Domain;
using Garvotor.Sylania.Friends.Core.Domain;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Infrastructure;
using System;
using UniRx;

namespace Garvotor.Sylania.Authentication.Core.Actions
{
    public class UnlinkSocialAccount
    {
        private readonly AuthenticationGateway authenticationGateway;
        private readonly PlayerDetails playerDetails;
        private readonly FriendService friendService;
        private readonly Metrics metrics;

        public UnlinkSocialAccount() { }


        public UnlinkSocialAccount(AuthenticationGateway authenticationGateway, PlayerDetails playerDetails,
            FriendService friendService, Metrics metrics)
        {
            this.authenticationGateway = authenticationGateway;
            this.playerDetails = playerDetails;
            this.friendService = friendService;
            this.metrics = metrics;
        }

        public virtual IObservable<UniRx.Unit> Execute()
        {
            // Built eagerly at Execute time, so the display name stored later is the one held when
            // unlinking began, not one read after the gateway responds.
            var unlinkedProfile = UserProfile.NotFromFacebook(playerDetails.GetId().Value, playerDetails.GetProfile().Value.DisplayName);

            // Do runs these side effects for each emitted value only; if the gateway errors, the
            // cache, the saved profile and the metric stay untouched.
            return authenticationGateway.SocialUnlink().Do(_ =>
            {
                friendService.ClearCache();
                playerDetails.Save(playerDetails.GetId().Value, playerDetails.GetEmail(), unlinkedProfile);
                metrics.SocialUnlink();
            });
        }
    }
}
