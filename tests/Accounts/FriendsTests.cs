using System;
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.Friends.Core.Actions;
using Garvotor.Sylania.Friends.Core.Domain;
using Garvotor.Sylania.Shared.Core;
using UniRx;
using Xunit;

namespace Tests.Accounts
{
    public class FriendsTests
    {
        [Fact]
        public void TheFriendsListIsKeptUntilAFriendIsAddedThenFetchedAgain()
        {
            var gateway = new InMemoryFriendsGateway();
            gateway.Friends.Add(UserProfile.NotFromFacebook(2, "ana"));
            var friendService = new FriendService(new FriendsRepository(new FixedClock()), null, gateway);
            var getFriends = new GetFriends(friendService, new Subject<Exception>());

            List<UserProfile> listed = null;
            getFriends.Execute().Subscribe(friends => listed = friends);
            gateway.Friends.Add(UserProfile.NotFromFacebook(3, "bob"));
            getFriends.Execute().Subscribe(friends => listed = friends);
            Assert.Equal(new[] { "@ana" }, listed.Select(friend => friend.Username));

            friendService.Add(4L).Subscribe();
            getFriends.Execute().Subscribe(friends => listed = friends);

            Assert.Equal(new[] { "@ana", "@bob", "@user4" }, listed.Select(friend => friend.Username));
        }

        private class FixedClock : Clock
        {
            public DateTime NowInUTC()
            {
                return new DateTime(2026, 1, 1, 12, 0, 0, DateTimeKind.Utc);
            }

            public DateTime Now()
            {
                return NowInUTC();
            }
        }

        private class InMemoryFriendsGateway : FriendsGateway
        {
            public readonly List<UserProfile> Friends = new List<UserProfile>();

            public global::UniRx.IObservable<List<UserProfile>> RetrieveFriends()
            {
                return Observable.Return(new List<UserProfile>(Friends));
            }

            public global::UniRx.IObservable<List<UserProfile>> SearchUsers(string searchForFriendsStartingWith)
            {
                return Observable.Return(Friends.Where(friend => friend.CleanUsername.StartsWith(searchForFriendsStartingWith)).ToList());
            }

            public global::UniRx.IObservable<Unit> AddFriend(long userId, bool circular = false)
            {
                Friends.Add(UserProfile.NotFromFacebook(userId, "user" + userId));
                return Observable.ReturnUnit();
            }
        }
    }
}
