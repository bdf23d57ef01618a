/*
 * Outgoing message that asks to cancel a match request. With puts the clan id into id, and GetType
 * returns the same "cancelMatchRequest" string that the public Type constant exposes.
 */
using System;
using Almenix.Core.Infrastructure.WebSocket;

namespace Almenix.Core.Infrastructure.MatchRequests.Dtos
{
	[Serializable]
    public class CancelMatchRequestDTO : MessageDto
    {
        public const string Type = "cancelMatchRequest";
        public string id;

        public static CancelMatchRequestDTO With(string clanId) {
            var requestCancelDto = new CancelMatchRequestDTO();
            requestCancelDto.id = clanId;
            return requestCancelDto;
        }

        public override string GetType()
        {
            return Type;
        }
        
        
    }
}
