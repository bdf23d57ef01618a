/*
 * Keeps the ids of the events a player has viewed under the key "events_viewed_" followed by the
 * player's id, as a string such as "3,8,15". Find parses that string back into a list, and Put
 * overwrites it with the whole list it is given.
 */
using System.Collections.Generic;
using System.Linq;
using Functional.Maybe;
using Garvotor.Sylania.Events.Core.Domain;
using Garvotor.Sylania.Events.Shared;
using Garvotor.Sylania.Shared.Infrastructure;

namespace Garvotor.Sylania.Events.Infrastructure
{
    /// <summary>
    /// The ids of the events this player has seen, kept in local persistence as a comma separated list.
    /// </summary>
    public class PlayerPrefEventsBadgeRepository : EventsBadgeRepository
    {
        private const string Key = "events_viewed_";
        private readonly LocalPersistence localPersistence;
        private readonly EventsPlayerDetailsGateway playerDetails;

        public PlayerPrefEventsBadgeRepository(LocalPersistence localPersistence,
            EventsPlayerDetailsGateway playerDetails)
        {
            this.localPersistence = localPersistence;
            this.playerDetails = playerDetails;
        }

        public List<int> Find()
        {
            // When nothing is saved, the result is an empty list. Empty pieces, such as the one in
            // "3,,8", are dropped, but a piece that is not a whole number makes int.Parse throw.
            return localPersistence.GetString(GetKey())
                .Select(value => value.Split(new[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries)
                    .Select(int.Parse).ToList())
                .OrElse(new List<int>());
        }

        public void Put(List<int> refreshedEventIds)
        {
            localPersistence.Save(GetKey(), string.Join(",", refreshedEventIds.Select(id => id.ToString()).ToArray()));
        }

        private string GetKey()
        {
            // With no player id the key is just "events_viewed_".
            return Key + playerDetails.GetId().Select(id => id.ToString()).OrElse(string.Empty);
        }
    }
}
