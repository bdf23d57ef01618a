/*
 * Keeps the friend list in memory for five minutes after each Set. Get checks the expiry first and
 * drops the list once it has expired. Because the expiry starts at construction time, a new
 * repository holds nothing until its first Set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.Shared.Core;
using Functional.Maybe;

namespace Garvotor.Sylania.Friends.Core.Domain
{
    public class FriendsRepository
    {
        protected FriendsRepository()
        {
        }

        public FriendsRepository(Clock clock)
        {
            this.clock = clock;
            expirationDate = clock.NowInUTC();
        }

        public virtual void Set(List<UserProfile> myFriends)
        {
            // The list is copied, so later changes to the caller's list do not alter the cache.
            friends = new List<UserProfile>(myFriends).ToMaybe();
            // Example: Set called at time t keeps the list until t + 5 minutes.
            expirationDate = clock.NowInUTC() + TimeSpan.FromMinutes(MinutesToExpire);
        }

        /// <summary>
        /// Returns Nothing when there is no valid cache, and Just(false) when the cache exists but
        /// does not hold the id.
        /// </summary>
        public virtual Maybe<bool> Has(long friendId)
        {
            return from currentFriends in Get()
                select currentFriends.Select(friend => friend.Id).Contains(friendId);
        }

        public virtual Maybe<List<UserProfile>> Get()
        {
            RefreshCache();
            return friends;
        }

        /// <summary>
        /// The expiry time is left unchanged; only the list is dropped.
        /// </summary>
        public virtual void ClearCache()
        {
            friends = Maybe<List<UserProfile>>.Nothing;
        }

        private void RefreshCache()
        {
            // The comparison is strict, so at exactly the expiry instant the cached list is still
            // returned.
            if (clock.NowInUTC() > expirationDate)
            {
                ClearCache();
            }
        }

        private const int MinutesToExpire = 5;
        private readonly Clock clock;
        private Maybe<List<UserProfile>> friends = Maybe<List<UserProfile>>.Nothing;
        private DateTime expirationDate;
    }
}
