/*
 * Adds the current opponent as a friend once a game reaches round two, unless the player already
 * has at least 50 friends or already counts the opponent among them. The friend list comes from
 * FriendService.Get, which may return the cached list. The add then goes through the one-argument
 * FriendService.Add.
 */
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.ClassicMode.Core.Actions.Messages;
using Garvotor.Sylania.Friends.Core.Domain;
using Garvotor.Sylania.Shared.Core;
using UniRx;

namespace Garvotor.Sylania.Friends.Core.Actions
{
    public class AutoAddFriendsOnPlay
    {
        protected AutoAddFriendsOnPlay()
        {
        }

        public AutoAddFriendsOnPlay(FriendService friendService)
        {
            this.friendService = friendService;
        }

        public virtual IObservable<Unit> Execute(GameState gameState)
        {
            // Every round other than 2 returns a completed unit stream and makes no friend
            // request, so the add is tried at most once per game.
            if (!GameIsAtRoundTwo(gameState))
            {
                return Observable.ReturnUnit();
            }

            long opponentId = gameState.OpponentDetails.Profile.Id;

            return friendService.Get()
                .SelectMany(
                    friendList =>
                    {
                        // Example: with 50 friends, 50 >= 50 skips the add even when the opponent
                        // is not yet a friend; with 49 friends and the opponent absent, the add is
                        // sent.
                        if (UserHasManyFriends(friendList) || UserIsFriendOf(friendList, opponentId))
                        {
                            return Observable.ReturnUnit();
                        }

                        // The call resolves to Add(long), not Add(long, bool), because C# prefers
                        // the overload that needs no omitted optional argument; that overload also
                        // skips users found in the cached repository.
                        return friendService.Add(opponentId);
                    });
        }

        private bool UserIsFriendOf(List<UserProfile> friendList, long opponentId)
        {
            return friendList.Select(x => x.Id).Contains(opponentId);
        }

        private static bool UserHasManyFriends(List<UserProfile> friendList)
        {
            return friendList.Count >= MaxFriendsToActivateAutoadd;
        }

        private static bool GameIsAtRoundTwo(GameState gameState)
        {
            return gameState.Round.Equals(2);
        }

        private readonly FriendService friendService;

        private const int MaxFriendsToActivateAutoadd = 50;
    }
}
