/*
 * Match request service with a single operation: cancelling a battle request.
 */
using Quadevel.Core.Domain;
using SocialModule.Core.Domain.MatchRequests;
using SocialModule.Core.Domain.Clan;

namespace SocialModule.Core.Domain.MatchRequests
{
    public interface MatchRequestService
    {
        void CancelBattleRequest();
    }
}
