using Almenix.Core;
using Garvotor.Sylania.Authentication.Core;
using Functional.Maybe;

namespace Garvotor.Sylania.Social.Core.Actions
{
    /// <summary>
    /// Tells the social module the logged player's user name, which it shows for the player among
    /// the team's members.
    /// </summary>
    public class AddUserNameIntoSocialModule
    {
        private readonly PlayerDetails playerDetails;

        public AddUserNameIntoSocialModule(PlayerDetails playerDetails)
        {
            this.playerDetails = playerDetails;
        }

        public void Execute()
        {
            playerDetails.GetProfile().Do(profile => AlmeNix.SetLoggedUsername(profile.Username));
        }
    }
}
