/*
 * Remote friends calls that return observables: listing friends, searching users whose names start
 * with a given string, and adding a friend. The circular flag defaults to false.
 */
using Garvotor.Sylania.Shared.Core;
using System.Collections.Generic;
using UniRx;

namespace Garvotor.Sylania.Friends.Core.Domain
{
    public interface FriendsGateway
    {
        IObservable<List<UserProfile>> RetrieveFriends();

        IObservable<List<UserProfile>> SearchUsers(string searchForFriendsStartingWith);

        IObservable<Unit> AddFriend(long userId, bool circular = false);
    }
}
