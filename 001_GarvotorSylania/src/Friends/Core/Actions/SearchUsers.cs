/*
 * Searches the server for users matching a filter. The request is sent 0.7 seconds after
 * subscription, through FilterDelayerService. The player's own username is removed from the
 * results, and the stream is passed through PublishError before it is turned into a list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.Authentication.Core;
using Garvotor.Sylania.Friends.Core.Domain;
using Garvotor.Sylania.Shared.Core;
using UniRx;

namespace Garvotor.Sylania.Friends.Core.Actions
{
    public class SearchUsers
    {
        protected SearchUsers()
        {
        }

        public SearchUsers(FriendsGateway friendsGateway, PlayerDetails playerDetails, IObserver<Exception> errorPublisher, FilterDelayerService filterDelayer)
        {
            this.friendsGateway = friendsGateway;
            this.playerDetails = playerDetails;
            this.errorPublisher = errorPublisher;
            this.filterDelayer = filterDelayer;
        }

        public virtual IObservable<List<UserProfile>> Execute(string filter)
        {
            // FilterUsers is handed in as a delegate, so the gateway call starts only when the
            // delay timer fires.
            var users = filterDelayer.Delay(FilterUsers, filter, searchDelay);
            // The player's username is read again for each result and compares case-sensitively,
            // so only an exact match with the own name is dropped.
            var filteredUsers = users.Select(u => u.Where(user => user.Username != playerDetails.GetProfile().Value.Username));
            return filteredUsers.PublishError(errorPublisher).Select(Enumerable.ToList);
        }

        private IObservable<List<UserProfile>> FilterUsers(string filter)
        {
            return friendsGateway.SearchUsers(filter);
        }

        private readonly FriendsGateway friendsGateway;
        private readonly PlayerDetails playerDetails;
        private readonly IObserver<Exception> errorPublisher;
        private readonly FilterDelayerService filterDelayer;
        /// <summary>
        /// The 0.7-second delay applies to every call to Execute.
        /// </summary>
        private readonly TimeSpan searchDelay = TimeSpan.FromSeconds(0.7f);

    }
}
