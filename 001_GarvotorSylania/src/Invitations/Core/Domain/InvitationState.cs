/*
 * Invitation states, written in upper case, from PENDING to CANCELED.
 */
namespace Garvotor.Sylania.Invitations.Core.Domain
{
    public enum InvitationState
    {
        PENDING,
        ACCEPTED,
        REJECTED,
        CANCELED
    }
}
