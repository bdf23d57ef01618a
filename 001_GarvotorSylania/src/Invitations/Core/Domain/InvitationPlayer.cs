/*
 * Wraps a UserProfile as one side of an invitation; Id and GetUsername read the profile's Id and
 * DisplayName on each call.
 */
using Garvotor.Sylania.Shared.Core;

namespace Garvotor.Sylania.Invitations.Core.Domain
{
    public class InvitationPlayer
    {
        public InvitationPlayer(UserProfile userProfile)
        {
            UserProfile = userProfile;
        }

        public UserProfile UserProfile { get; private set; }

        public long Id
        {
            get { return UserProfile.Id; }
        }

        public string GetUsername()
        {
            return UserProfile.DisplayName;
        }
    }
}
