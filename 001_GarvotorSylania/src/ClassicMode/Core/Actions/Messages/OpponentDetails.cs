/*
 * Holds an optional opponent profile; the constructor defaults it to null, and Assigned is true
 * only when a profile is present.
 */
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Domain;

namespace Garvotor.Sylania.ClassicMode.Core.Actions.Messages
{
    public class OpponentDetails
    {
        public readonly UserProfile Profile;

        public OpponentDetails(UserProfile opponentProfile = null)
        {
            Profile = opponentProfile;
        }

        public bool Assigned
        {
            get { return Profile != null; }
        }
    }
}
