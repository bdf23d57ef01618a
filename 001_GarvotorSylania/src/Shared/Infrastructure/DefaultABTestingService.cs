/*
 * Answers whether the current player is assigned to a given A/B test campaign and segment.
 */
using Garvotor.Sylania.ABTesting.Core.Actions.Messages;
using Garvotor.Sylania.Authentication.Core;
using Garvotor.Sylania.Shared.Core.Service;
using Functional.Maybe;

namespace Garvotor.Sylania.Shared.Infrastructure
{
    public class DefaultABTestingService : ABTestingService
    {
        private readonly PlayerDetails playerDetails;

        public DefaultABTestingService(PlayerDetails playerDetails)
        {
            this.playerDetails = playerDetails;
        }

        public virtual bool HasTag(string campaign, string segment)
        {
            // Returns true only when the player has a tag whose campaign and segment both exactly
            // equal the arguments; a player with no tag yields false.
            return playerDetails.GetABTestingTag().Where(delegate(ExperimentTag playerTag)
            {
                return playerTag.Campaign == campaign && playerTag.Segment == segment;
            }).HasValue;
        }
    }
}
