/*
 * Outgoing message that accepts a match request. With stores the clan id and GetType names the
 * message "acceptMatchRequest".
 */
using System;
using Almenix.Core.Infrastructure.WebSocket;

namespace Almenix.Core.Infrastructure.MatchRequests.Dtos
{
    [Serializable]
    public class MatchRequestAcceptedDTO : MessageDto
    {
        public string id;

        public static MatchRequestAcceptedDTO With(string clanId) {
            var acceptedDto = new MatchRequestAcceptedDTO();
            acceptedDto.id = clanId;
            return acceptedDto;
        }
        
        public override string GetType()
        {
            return "acceptMatchRequest";
        }
        
    }
}
