/*
 * Rejection reasons TIME, USER and LOST_FOCUS, each tagged with a metrics name.
 */
using Garvotor.Sylania.Shared.Core.Domain;
using UniRx;

namespace Garvotor.Sylania.Invitations.Core.Domain
{
    public enum RejectInvitationReason
    {
        [MetricsName("time")] TIME,
        [MetricsName("by_user")] USER,
        [MetricsName("lost_focus")] LOST_FOCUS
    }
}
