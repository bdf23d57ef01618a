/*
 * Domain event for a cancelled match request, carrying the requester and the request id. From
 * copies both values from MatchRequestCancelledDto, the serializable payload with matching
 * lower-case fields.
 */
using System;

namespace Almenix.Core.Domain.MatchRequests.Events
{
    public class MatchRequestCancelledEvent
    {
        public MatchRequestCancelledEvent(string requestBy, string id)
        {
            RequestBy = requestBy;
            Id = id;
        }

        public string RequestBy { get; private set; }

        public string Id { get; private set; }
        
        public static MatchRequestCancelledEvent From(MatchRequestCancelledDto matchRequestCancelleddDto)
        {
            return new MatchRequestCancelledEvent(matchRequestCancelleddDto.requestBy, matchRequestCancelleddDto.id);
        }

        [Serializable]
        public class MatchRequestCancelledDto
        {
            public string requestBy;
            public string id;
        }
    }
}
