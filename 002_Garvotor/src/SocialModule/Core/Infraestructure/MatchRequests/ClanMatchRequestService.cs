/*
 * Implements MatchRequestService by forwarding battle-request cancellation to the shared
 * MatchRequest instance; the class holds no state of its own.
 */
using Almenix.Core;
using SocialModule.Core.Domain.MatchRequests;

namespace SocialModule.Core.Infraestructure.MatchRequests
{
    public class ClanMatchRequestService : MatchRequestService
    {
        public void CancelBattleRequest()
        {
            MatchRequest.Instance.CancelMatchRequest();
        }
    }
}
