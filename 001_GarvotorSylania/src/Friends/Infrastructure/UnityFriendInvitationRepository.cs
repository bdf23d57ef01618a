/*
 * Keeps at most one pending friend-invitation user id in Unity PlayerPrefs under a single key,
 * stored as a string. Save overwrites it, GetPendingInvitation reads it back as Nothing when the
 * key is absent, and Reset deletes it.
 */
using Garvotor.Sylania.Friends.Core.Domain;
using UnityEngine;
using Functional.Maybe;

namespace Garvotor.Sylania.Friends.Infrastructure
{
    public class UnityFriendInvitationRepository : FriendInvitationRepository
    {
        private const string FriendInvitationUserId = "friend_invitation_user_id";

        public void Save(long friendUserId)
        {
            PlayerPrefs.SetString(FriendInvitationUserId, friendUserId.ToString());
        }

        public Maybe<long> GetPendingInvitation()
        {
            if (!PlayerPrefs.HasKey(FriendInvitationUserId)) return Maybe<long>.Nothing;
            // Save writes the id with long.ToString, which long.Parse reads back; a value under
            // this key in any other form makes long.Parse throw.
            return PlayerPrefs.GetString(FriendInvitationUserId).ToMaybe().Select(long.Parse);
        }

        public void Reset()
        {
            PlayerPrefs.DeleteKey(FriendInvitationUserId);
        }
    }
}
