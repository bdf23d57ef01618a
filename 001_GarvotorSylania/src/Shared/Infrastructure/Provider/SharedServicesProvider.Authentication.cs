using Garvotor.Sylania.AppLinks.Domain;
using Garvotor.Sylania.Authentication.Core.Service;
using Garvotor.Sylania.Authentication.Core.Shared;
using Garvotor.Sylania.Friends.Core.Domain;
using Garvotor.Sylania.Friends.Infrastructure;
using Garvotor.Sylania.Notifications.Infrastructure;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Factories;
using Garvotor.Sylania.Social.Core.Domain;

namespace Garvotor.Sylania.Shared.Infrastructure.Provider
{
    /// <summary>
    /// The authentication service, in its own file: it is built through AuthenticationService and
    /// InfrastructureFactory, which need most modules' classes; the other shared services do not
    /// wait for them.
    /// </summary>
    public static partial class SharedServicesProvider
    {
        /// <summary>
        /// Friend invitations opened through dynamic links are confirmed by the authentication
        /// service once the player is logged in.
        /// </summary>
        public static AuthenticationService ProvideAuthenticationService(FriendsGateway friendsGateway,
            TeamsAuthenticationService teamsAuthenticationService, Clock clock,
            DynamicLinksService dynamicLinksService,
            AuthenticationFeatureCheckerGateway authenticationFeatureCheckerGateway)
        {
            return DependencyProvider.GetOrInstanciate(() =>
            {
                var friendInvitationService = new FriendInvitationService(
                    ProvideFriendsService(clock, friendsGateway), dynamicLinksService,
                    new UnityFriendInvitationRepository(), ProvideMetrics());
                return InfrastructureFactory.AuthenticationService(new AppboyLogin(), teamsAuthenticationService,
                    friendInvitationService, authenticationFeatureCheckerGateway);
            });
        }
    }
}
