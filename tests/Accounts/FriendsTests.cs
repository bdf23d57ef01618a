/*
 * Runs the friends and user-search jobs against an in-memory gateway and a loopback HTTP API. The
 * first test shows that the fetched friends list is kept between calls until adding a friend makes
 * the next call fetch again. The second shows that a search reaches the server only after the
 * filter's pause, and that the searching player is dropped from the results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.Friends.Core.Actions;
using Garvotor.Sylania.Friends.Core.Domain;
using Garvotor.Sylania.Authentication.Core.Infrastructure;
using Garvotor.Sylania.Friends.Infrastructure;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Infrastructure;
using System.IO;
using UnityEngine;
using Tuple = System.Tuple;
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
            var friendService = new FriendService(new FriendsRepository(new FixedClock()), new LoggedPlayer(1, "me"), gateway);
            var getFriends = new GetFriends(friendService, new Subject<Exception>());

            List<UserProfile> listed = null;
            getFriends.Execute().Subscribe(friends => listed = friends);
            // This friend is added only on the gateway, so the second call still returns the kept
            // one-entry list.
            gateway.Friends.Add(UserProfile.NotFromFacebook(3, "bob"));
            getFriends.Execute().Subscribe(friends => listed = friends);
            Assert.Equal(new[] { "@ana" }, listed.Select(friend => friend.Username));

            // Adding through the service calls the gateway's AddFriend, which appends "user4", and
            // makes the next GetFriends fetch anew; usernames come back with "@" in front.
            friendService.Add(4L).Subscribe();
            getFriends.Execute().Subscribe(friends => listed = friends);

            Assert.Equal(new[] { "@ana", "@bob", "@user4" }, listed.Select(friend => friend.Username));
        }

        [Fact]
        public void SearchingUsersAsksTheServerAfterThePauseAndLeavesThePlayerOut()
        {
            // A fresh temporary folder per run keeps this test's saved preferences apart from
            // other tests'; both variables are cleared at the end.
            var folder = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable(PlayerPrefs.FolderVariable, folder);
            Environment.SetEnvironmentVariable(Application.VersionVariable, "2.4RC");
            FrameLoop.Reset();
            string query = null;
            using (var api = new LocalApi((method, path, body) => { query = path; return Tuple.Create(200,
                       "{\"list\":[{\"id\":7,\"username\":\"ana\"},{\"id\":9,\"username\":\"anabel\"}]}"); }))
            {
                var apiEnvironments = new ApiEnvironments();
                apiEnvironments.UseCustom(api.BaseUrl.TrimEnd('/'));
                // The player has id 7, the same id as the first user in the answer, which is why
                // only the other user is expected back.
                var player = new LoggedPlayer(7, "ana");
                var gateway = new HttpFriendsGateway(apiEnvironments, player.GetId,
                    new UnityHttpGateway(new UnitySessionStore()));
                var errors = new Subject<Exception>();
                Exception published = null;
                errors.Subscribe(error => published = error);
                var searchUsers = new SearchUsers(gateway, player, errors, new FilterDelayerService());

                List<UserProfile> found = null;
                searchUsers.Execute("an").Subscribe(users => found = users);
                // After half a second the pause has not run out and nothing is found; the second
                // half second and the settling let the request go out and its answer arrive.
                FrameLoop.RunSeconds(0.5f);
                Assert.Null(found);
                FrameLoop.RunSeconds(0.5f);
                FrameLoop.RunUntilSettled(TimeSpan.FromSeconds(10));

                Assert.Null(published);
                Assert.EndsWith("/sylania/users/7/search", query);
                Assert.Equal(new[] { "@anabel" }, found.Select(user => user.Username));
            }
            Environment.SetEnvironmentVariable(PlayerPrefs.FolderVariable, null);
            Environment.SetEnvironmentVariable(Application.VersionVariable, null);
        }

        /// <summary>
        /// Gives one fixed UTC instant from both methods, so whatever the repository derives from
        /// the clock is the same on every run.
        /// </summary>
        private class FixedClock : Garvotor.Sylania.Shared.Core.Clock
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
                // Returns a copy, so names added to Friends later cannot appear in a list that was
                // already handed out.
                return Observable.Return(new List<UserProfile>(Friends));
            }

            public global::UniRx.IObservable<List<UserProfile>> SearchUsers(string searchForFriendsStartingWith)
            {
                return Observable.Return(Friends.Where(friend => friend.CleanUsername.StartsWith(searchForFriendsStartingWith)).ToList());
            }

            public global::UniRx.IObservable<Unit> AddFriend(long userId, bool circular = false)
            {
                // Ignores the circular flag and names the new friend "user" plus the id, so id 4
                // becomes "user4".
                Friends.Add(UserProfile.NotFromFacebook(userId, "user" + userId));
                return Observable.ReturnUnit();
            }
        }
    }
}
