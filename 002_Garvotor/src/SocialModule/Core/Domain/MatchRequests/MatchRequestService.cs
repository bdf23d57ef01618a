using Quadevel.Core.Domain;
using Quadevel.Presentation.Actions.Confirmation;
using Quadevel.Presentation.Actions.Notifications;
using Quadevel.Core.Domain.MatchRequests.Events;
using SocialModule.Core.Domain.MatchRequests;
using SocialModule.Core.Domain.Clan;

namespace SocialModule.Core.Domain.MatchRequests
{
    /// <summary>
    /// Match request operations used by the host.
    /// </summary>
    public interface MatchRequestService
    {
        void CancelBattleRequest();
    }
}
