/*
 * The two failure kinds that InvitationGateway.AcceptInvitation reports through its error
 * callback.
 */
namespace Garvotor.Sylania.Invitations.Core.Actions
{
    public enum AcceptError
    {
        Canceled,
        Expired
    }
}
