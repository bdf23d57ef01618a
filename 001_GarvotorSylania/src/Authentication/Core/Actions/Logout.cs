/*
 * Logs the player out on the backend, sending the push registration data, then clears local player
 * details and progress presentation state.
 */
using Garvotor.Sylania.Authentication.Core.Domain;
using Garvotor.Sylania.Notifications.Core;
using Garvotor.Sylania.Progress.Presentation.Widget;
using UniRx;

namespace Garvotor.Sylania.Authentication.Core.Actions
{
	public class Logout
	{
		private readonly AuthenticationGateway authenticationGateway;
		private readonly PlayerDetails playerDetails;
		private readonly PushNotifications pushNotifications;
		private readonly ProgressPresenterService progressPresenterService;

		/// <summary>
		/// Leaves every dependency null, so Execute fails on such an instance unless it is
		/// overridden.
		/// </summary>
		protected Logout()
		{
		}

		public Logout(
			AuthenticationGateway authenticationGateway,
			PlayerDetails playerDetails,
			PushNotifications pushNotifications,
			ProgressPresenterService progressPresenterService
		)
		{
			this.authenticationGateway = authenticationGateway;
			this.playerDetails = playerDetails;
			this.pushNotifications = pushNotifications;
			this.progressPresenterService = progressPresenterService;
		}

		public virtual IObservable<Unit> Execute()
		{
			// The local resets run only when the backend call emits, player details first; if
			// LogOut fails, nothing local is cleared.
			return
				authenticationGateway.LogOut(pushNotifications.GetRegistrationData())
					.Do(_ => playerDetails.Reset())
					.Do(_ => progressPresenterService.Reset());
		}
	}
}
