/*
 * Domain event for a newly created match request, holding the requester, the request id and a
 * time-to-live. From copies the serializable MatchRequestCreatedDTO into it.
 */
using System;

namespace Almenix.Core.Domain.MatchRequests.Events
{
    public class MatchRequestCreatedEvent
    {
        /// <summary>
        /// The parameter order is requestBy, id, ttl, which differs from the DTO's field order, so
        /// positional calls must follow this signature.
        /// </summary>
        public MatchRequestCreatedEvent(string requestBy, string id, int ttl)
        {
            RequestBy = requestBy;
            Ttl = ttl;
            Id = id;
        }

        public string RequestBy { get; private set; }

        public string Id { get; private set; }

        public int Ttl { get; private set; }
        
        public static MatchRequestCreatedEvent From(MatchRequestCreatedDTO matchRequestCreatedDto)
        {
            return new MatchRequestCreatedEvent(matchRequestCreatedDto.requestBy, matchRequestCreatedDto.id, matchRequestCreatedDto.ttl);
        }

        [Serializable]
        public class MatchRequestCreatedDTO
        {
            public string requestBy;
            public int ttl;
            public string id;
        }
    }
}
