/*
 * Outgoing message that opens a match request for a clan id. The lifetime comes from
 * configuration, not from the caller.
 */
using System;
using Almenix.Core.Configurations;
using Almenix.Core.Infrastructure.WebSocket;

namespace Almenix.Core.Infrastructure.MatchRequests.Dtos
{
    [Serializable]
    public class CreateMatchRequestDTO : MessageDto
    {
        
        public int ttl;
        public string id;

        public static CreateMatchRequestDTO With(string clanId) {
            var createMatchRequestDto = new CreateMatchRequestDTO();
            // Every request gets the same configured default ttl. To vary it per request, this
            // factory would need a new parameter.
            createMatchRequestDto.ttl = Configuration.DefaultTTLInSeconds;
            createMatchRequestDto.id = clanId;

            return createMatchRequestDto;
        }

        public override string GetType()
        {
            // Unlike the cancel message, this type string is an inline literal and has no public
            // constant.
            return "createMatchRequest";
        }
        
        
        
    }
}
