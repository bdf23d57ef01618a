/*
 * Returns the friend list from FriendService, which serves the cached copy when there is one and
 * otherwise fetches it, and passes the stream through PublishError with the injected error
 * observer.
 */
using System;
using System.Collections.Generic;
using Garvotor.Sylania.Friends.Core.Domain;
using Garvotor.Sylania.Shared.Core;
using UniRx;

namespace Garvotor.Sylania.Friends.Core.Actions
{
    public class GetFriends
    {
        protected GetFriends()
        {
        }

        public GetFriends(FriendService friendService, IObserver<Exception> errorPublisher)
        {
            this.friendService = friendService;
            this.errorPublisher = errorPublisher;
        }

        public virtual IObservable<List<UserProfile>> Execute()
        {
            // Nothing is fetched until the caller subscribes to the returned stream.
            return friendService.Get().PublishError(errorPublisher);
        }
        
        private readonly FriendService friendService;
        private readonly IObserver<Exception> errorPublisher;
    }
}
