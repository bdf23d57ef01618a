/*
 * Calls the HTTP API for friends. Every URL starts with the environment endpoint and
 * /users/{current user id}. Friends are read from and added to /sylania/favorites, and searches go
 * to /search. Each response body is deserialized with FriendsResponse and mapped to UserProfile.
 * Every stream is passed through RethrowInvalidSession.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.Authentication.Core.Infrastructure;
using Garvotor.Sylania.Friends.Core.Domain;
using Garvotor.Sylania.Friends.Infrastructure.Response;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Infrastructure;
using Functional.Maybe;
using Newtonsoft.Json;
using UniRx;

namespace Garvotor.Sylania.Friends.Infrastructure
{
    public class HttpFriendsGateway : FriendsGateway
    {
        public HttpFriendsGateway(ApiEnvironments apiEnvironments, Func<Maybe<long>> userId, HttpGateway httpGateway)
        {
            this.apiEnvironments = apiEnvironments;
            currentUserId = userId;
            this.httpGateway = httpGateway;
        }

        private string BaseUrl
        {
            get
            {
                // The endpoint is read on every request, so a change of environment applies to the
                // next call.
                return apiEnvironments.EnvironmentEndpoint();
            }
        }

        private string User()
        {
            // The id is resolved when a URL is built. If no id is set, OrElse throws while the
            // method is being called, before any stream is returned, rather than as an error
            // inside the stream.
            return "/users/" + currentUserId().OrElse(() => new Exception("An user id is not defined."));
        }

        public IObservable<List<UserProfile>> RetrieveFriends()
        {
            string url = BaseUrl + User();
            url += "/sylania/favorites";
            return
                httpGateway.Get(url)
                    .Select(response => FriendsResponse.Deserialize(response.Body))
                    .Select(friendsResponse => friendsResponse.ToUserProfiles().OrderBy(friend => friend.SecondsSinceLastActivity).ToList())
                    .RethrowInvalidSession();
        }

        public IObservable<List<UserProfile>> SearchUsers(string searchForFriendsStartingWith)
        {
            string url = BaseUrl + User() + "/search";
            return
                    httpGateway.Get(url, new Tuple<string, string>("email", searchForFriendsStartingWith), new Tuple<string, string>("username", searchForFriendsStartingWith))
                            .Select(response => FriendsResponse.Deserialize(response.Body))
                            .Select(friendsResponse => friendsResponse.ToUserProfiles().ToList())
                            .RethrowInvalidSession();
        }

        /// <summary>
        /// Serialized as the JSON body {"id": userId, "circular": circular}.
        /// </summary>
        private class AddFriendRequest
        {
            [JsonProperty("id")]
            public long userId;
            [JsonProperty("circular")]
            public bool circular;
        }

        public IObservable<Unit> AddFriend(long userId, bool circular = false)
        {
            string url = BaseUrl + User();
            url += "/sylania/favorites";
            var request = new AddFriendRequest
            {
                userId = userId,
                circular = circular
            };
            // AsUnitObservable discards the response body and keeps only the fact that the call
            // completed.
            return httpGateway.Post(url, request).AsUnitObservable().RethrowInvalidSession();
        }

        private readonly Func<Maybe<long>> currentUserId;
        private readonly HttpGateway httpGateway;
        private readonly ApiEnvironments apiEnvironments;
    }
}
