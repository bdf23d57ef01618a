/*
 * Builds UserAccountSettings from the user's country plus the username and email taken from
 * PlayerDetails. The username and email are read when the country emits, not when Execute is
 * called.
 */
using Garvotor.Sylania.Authentication.Core;
using Garvotor.Sylania.PlayerSettings.Core.Domain;
using UniRx;

namespace Garvotor.Sylania.PlayerSettings.Core.Actions
{
    public class RetrieveAccountSettings
    {
        private readonly SettingsGateway settingsGateway;
        private readonly RetrieveUserLocation retrieveUserLocation;
        private readonly PlayerDetails playerDetails;

        protected RetrieveAccountSettings()
        {
            
        }

        public RetrieveAccountSettings(RetrieveUserLocation retrieveUserLocation, PlayerDetails playerDetails)
        {
            this.retrieveUserLocation = retrieveUserLocation;
            this.playerDetails = playerDetails;
        }

        public virtual IObservable<UserAccountSettings> Execute()
        {
            return retrieveUserLocation.Execute().Select(country =>
            {
                // Value requires the profile Maybe to hold a value; with Nothing this throws
                // inside Select, so a profile must be loaded before the country arrives.
                var username = playerDetails.GetProfile().Value.Username;
                var email = playerDetails.GetEmail();

                return new UserAccountSettings(username, email, country);
            });
        }
    }
}
