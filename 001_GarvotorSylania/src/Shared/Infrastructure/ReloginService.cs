/*
 * Asks the authentication gateway for a fresh session using the player's email, the push
 * registration data and the device's time zone; UnityHttpGateway calls it after a 403 and sends
 * the request again once it emits.
 */
using System;
using Garvotor.Sylania.Authentication.Core;
using Garvotor.Sylania.Authentication.Core.Domain;
using Garvotor.Sylania.Notifications.Core;
using UniRx;

namespace Garvotor.Sylania.Shared.Infrastructure
{
    /// <summary>
    /// Refreshes the player's session through the authentication gateway, for the HTTP gateway to
    /// send a refused request again.
    /// </summary>
    public class ReloginService : IReloginService
    {
        private readonly AuthenticationGateway authenticationGateway;
        private readonly PlayerDetails playerDetails;
        private readonly PushNotifications pushNotifications;

        public ReloginService(AuthenticationGateway authenticationGateway, PlayerDetails playerDetails,
            PushNotifications pushNotifications)
        {
            this.authenticationGateway = authenticationGateway;
            this.playerDetails = playerDetails;
            this.pushNotifications = pushNotifications;
        }

        public IObservable<Unit> RefreshToken()
        {
            // All three values are read on each call, not at construction, so a changed email or
            // registration is picked up.
            return authenticationGateway.RefreshToken(playerDetails.GetEmail(),
                pushNotifications.GetRegistrationData(), TimeZoneInfo.Local.Id);
        }
    }
}
