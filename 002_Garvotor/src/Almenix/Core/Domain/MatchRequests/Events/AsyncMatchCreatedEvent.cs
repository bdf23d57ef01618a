/*
 * Immutable notice that an async match was created in a clan, recording who requested it and its
 * target. The properties are set only by the constructor.
 */
using Almenix.Core.Domain.MatchRequests.Events;

namespace Almenix.Core.Domain.MatchRequests.Events
{
    public class AsyncMatchCreatedEvent
    {
        public string RequestBy { get; private set; }
        public string Target { get; private set; }
        
        public string ClanId { get; private set; }

        public AsyncMatchCreatedEvent(string clanId, string requestBy, string target)
        {
            ClanId = clanId;
            RequestBy = requestBy;
            Target = target;
        }
    }
}
