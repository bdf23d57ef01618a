/*
 * The only invitation kind declared is FRIENDLY_TEAM_DUEL.
 */
namespace Garvotor.Sylania.Invitations.Core.Domain
{
    public enum InvitationType
    {
        FRIENDLY_TEAM_DUEL
    }
}
