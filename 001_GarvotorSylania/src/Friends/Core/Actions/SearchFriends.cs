/*
 * Filters the player's friend list locally, matching the filter as a case-insensitive substring of
 * the username or of the Facebook name.
 */
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.Friends.Core.Domain;
using Garvotor.Sylania.Shared.Core;
using UniRx;

namespace Garvotor.Sylania.Friends.Core.Actions
{
    public class SearchFriends
    {
        protected SearchFriends()
        {
        }

        public SearchFriends(FriendService friendService)
        {
            this.friendService = friendService;
        }

        public virtual IObservable<List<UserProfile>> Execute(string filter)
        {
            return friendService.Get().Select(friends =>
            {
                return FilterByName(friends, filter).ToList();
            });
        }

        private IEnumerable<UserProfile> FilterByName(List<UserProfile> friends, string filter)
        {
            // A friend whose FacebookName is null is matched on username alone. An empty filter
            // matches every friend, because Contains("") is true. Example: filter "AN" matches the
            // username "dana" after both are lowered.
            return friends.Where(friend => friend.Username.ToLower().Contains(filter.ToLower()) ||
                                           (friend.FacebookName != null && friend.FacebookName.ToLower().Contains(filter.ToLower())));
        }

        private readonly FriendService friendService;
    }
}
