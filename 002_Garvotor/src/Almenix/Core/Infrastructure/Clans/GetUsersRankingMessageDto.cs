/*
 * Sealed message DTO that requests the users ranking. It sends the paging offset, page size and
 * location as strings under the "getUsersRanking" type tag.
 */
using System;
using Almenix.Core.Infrastructure.WebSocket;

namespace Almenix.Core.Infrastructure.Clans
{
    [Serializable]
    public sealed class GetUsersRankingMessageDto: MessageDto
    {
        public string from;
        public string size;
        public string location;

        public GetUsersRankingMessageDto(string from, string size, string location)
        {
            this.from = from;
            this.size = size;
            this.location = location;
        }
        
        public override string GetType()
        {
            return "getUsersRanking";
        }
    }
}
