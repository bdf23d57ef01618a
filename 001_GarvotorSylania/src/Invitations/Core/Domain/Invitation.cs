/*
 * Holds one invitation as read from the server: its two players, its state and whether it is still
 * active. Helpers read through to the players' profiles and classify the state.
 */
namespace Garvotor.Sylania.Invitations.Core.Domain
{
    public class Invitation
    {
        public Invitation(long id, InvitationPlayer creator, InvitationPlayer guest, InvitationState state,
            bool isActive, InvitationType invitationType)
        {
            Id = id;
            Creator = creator;
            Guest = guest;
            State = state;
            IsActive = isActive;
            InvitationType = invitationType;
        }

        public long Id { get; private set; }

        public InvitationPlayer Creator { get; private set; }

        public InvitationPlayer Guest { get; private set; }

        public InvitationState State { get; private set; }

        public bool IsActive { get; private set; }

        public InvitationType InvitationType { get; private set; }

        /// <summary>
        /// Reads through InvitationPlayer to its UserProfile, so a null Creator throws here.
        /// </summary>
        public long GetCreatorId()
        {
            return Creator.Id;
        }

        public string GuestName()
        {
            return Guest.GetUsername();
        }

        public string GetCreatorUsername()
        {
            return Creator.GetUsername();
        }

        public long GetGuestId()
        {
            return Guest.Id;
        }

        public bool IsAccepted()
        {
            return State == InvitationState.ACCEPTED;
        }

        public bool IsRejected()
        {
            return State == InvitationState.REJECTED;
        }

        /// <summary>
        /// Expired means a pending invitation that is no longer active, so IsPending also returns
        /// true for it; for example, State PENDING with IsActive false gives true from both.
        /// </summary>
        public bool IsExpired()
        {
            return State == InvitationState.PENDING && !IsActive;
        }

        public bool IsPending()
        {
            return State == InvitationState.PENDING;
        }
    }
}
