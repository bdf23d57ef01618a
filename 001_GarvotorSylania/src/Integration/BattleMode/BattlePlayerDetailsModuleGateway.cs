/*
 * Gives battle mode the player's id from the authentication module's player details. The Maybe is
 * passed through unchanged, so it is empty whenever the player details hold no id.
 */
using Garvotor.Sylania.Authentication.Core;
using Garvotor.Sylania.BattleMode.Shared;
using Functional.Maybe;

namespace Garvotor.Sylania.Integration.BattleMode
{
    /// <summary>
    /// The signed-in player's id, for battle mode.
    /// </summary>
    public class BattlePlayerDetailsModuleGateway : BattlePlayerDetailsGateway
    {
        private readonly PlayerDetails playerDetails;

        public BattlePlayerDetailsModuleGateway(PlayerDetails playerDetails)
        {
            this.playerDetails = playerDetails;
        }

        public Maybe<long> GetId()
        {
            return playerDetails.GetId();
        }
    }
}
