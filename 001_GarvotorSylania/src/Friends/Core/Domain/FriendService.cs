/*
 * Coordinates the cached FriendsRepository with FriendsGateway. Get serves the cached list when
 * one exists, and otherwise fetches it and stores it. Both Add overloads clear the cache after the
 * gateway add succeeds, so the next Get fetches the list again.
 */
using System.Collections.Generic;
using Garvotor.Sylania.Authentication.Core;
using Garvotor.Sylania.Shared.Core;
using Functional.Maybe;
using UniRx;

namespace Garvotor.Sylania.Friends.Core.Domain
{
    public class FriendService
    {
        protected FriendService()
        {
        }

        public FriendService(FriendsRepository friendsRepository, PlayerDetails playerDetails, FriendsGateway friendsGateway)
        {
            this.friendsRepository = friendsRepository;
            this.playerDetails = playerDetails;
            this.friendsGateway = friendsGateway;
        }

        /// <summary>
        /// Checks only the cache. When the cache is empty or expired, Has yields Nothing, so the
        /// request is sent even if that user is already a friend.
        /// </summary>
        public virtual IObservable<Unit> Add(long userId)
        {
            if (HasFriendInRepository(userId))
            {
                return Observable.ReturnUnit();
            }
            
            return friendsGateway.AddFriend(userId)
                .Do(_ => ClearCache());
        }

        /// <summary>
        /// Skips only the player's own id and does not consult the cache.
        /// </summary>
        public virtual IObservable<Unit> Add(long userId, bool circular = false)
        {
            if (userId == playerDetails.GetId().Value)
            {
                return Observable.ReturnUnit();
            }
            
            return friendsGateway.AddFriend(userId, circular)
                .Do(_ => ClearCache());
        }

        public virtual IObservable<List<UserProfile>> Get()
        {
            // Both paths return a stream of the list, but only the fetch path stores the list
            // through Set, which also restarts the five-minute expiry.
            return friendsRepository.Get().SelectOrElse(Observable.Return, 
                () => friendsGateway.RetrieveFriends()
                    .Do(friendsRepository.Set)
            );
        }

        public virtual void ClearCache()
        {
            friendsRepository.ClearCache();
        }

        private bool HasFriendInRepository(long userId)
        {
            Maybe<bool> haveFriend = friendsRepository.Has(userId);
            // An empty cache (Nothing) counts as not having the friend.
            return haveFriend.IsSomething() && haveFriend.Value;
        }
        
        private readonly FriendsRepository friendsRepository;
        private readonly PlayerDetails playerDetails;
        private readonly FriendsGateway friendsGateway;
    }
}
