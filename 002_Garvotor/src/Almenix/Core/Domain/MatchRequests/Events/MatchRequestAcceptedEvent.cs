/*
 * Domain event for an accepted match request, built either directly or from the serialized
 * MatchRequestAcceptedDto. The DTO's field names differ from the event's property names.
 */
using System;

namespace Almenix.Core.Domain.MatchRequests.Events
{
    public class MatchRequestAcceptedEvent
    {
        public string RequestBy { get; private set; }
        
        public string AcceptedBy { get; private set; }
        
        public string ClanId { get; private set; } 
        
        public MatchRequestAcceptedEvent(string requestBy, string acceptedBy, string clanId)
        {
            RequestBy = requestBy;
            AcceptedBy = acceptedBy;
            ClanId = clanId;
        }
        
        public static MatchRequestAcceptedEvent From(MatchRequestAcceptedDto matchRequestAcceptedDto)
        {
            // The DTO's acceptBy fills AcceptedBy and its id fills ClanId, so the payload's id is
            // treated as the clan id.
            return new MatchRequestAcceptedEvent(matchRequestAcceptedDto.requestBy, matchRequestAcceptedDto.acceptBy, matchRequestAcceptedDto.id);
        }

        [Serializable]
        public class MatchRequestAcceptedDto
        {
            public string requestBy;
            public string acceptBy;
            public string id;
        }
    }
}
