/*
 * Passes the signed-in player's id from PlayerDetails to the events module.
 */
using Garvotor.Sylania.Authentication.Core;
using Garvotor.Sylania.Events.Shared;
using Functional.Maybe;

namespace Garvotor.Sylania.Integration.Events
{
    /// <summary>
    /// The signed-in player's id, for the events' per-player records.
    /// </summary>
    public class EventsPlayerDetailsModuleGateway : EventsPlayerDetailsGateway
    {
        private readonly PlayerDetails playerDetails;

        public EventsPlayerDetailsModuleGateway(PlayerDetails playerDetails)
        {
            this.playerDetails = playerDetails;
        }

        /// <summary>
        /// The Maybe carries no value when PlayerDetails has no id, and callers must handle that
        /// case.
        /// </summary>
        public Maybe<long> GetId()
        {
            return playerDetails.GetId();
        }
    }
}
