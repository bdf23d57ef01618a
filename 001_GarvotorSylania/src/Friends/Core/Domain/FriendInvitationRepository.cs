/*
 * Holds a pending friend invitation by user id. GetPendingInvitation returns a Maybe, so having
 * none pending must be handled.
 */
using Functional.Maybe;

namespace Garvotor.Sylania.Friends.Core.Domain
{
    public interface FriendInvitationRepository
    {
        void Save(long friendUserId);
        Maybe<long> GetPendingInvitation();
        void Reset();
    }
}
