/*
 * Invitation referral values with their metrics names, clan and view_games.
 */
using Garvotor.Sylania.Shared.Core.Domain;

namespace Garvotor.Sylania.Invitations.Core.Domain
{
    public enum InvitationReferral
    {
        [MetricsName("clan")]
        Clan,

        [MetricsName("view_games")]
        Games
    }
}
