/*
 * Accepts a friend invitation by adding the given user with circular set to true, through the
 * two-argument FriendService.Add, which skips the player's own id and clears the friend cache
 * after the add.
 */
using Garvotor.Sylania.Friends.Core.Domain;
using UniRx;

namespace Garvotor.Sylania.Friends.Core.Actions
{
    public class ConfirmFriendInvitation
    {
        protected ConfirmFriendInvitation()
        {
        }

        public ConfirmFriendInvitation(FriendService friendService)
        {
            this.friendService = friendService;
        }

        public IObservable<Unit> Execute(long friendUserId)
        {
            return this.friendService.Add(friendUserId, true);
        }

        private readonly FriendService friendService;
    }
}
