/*
 * Request types for a clan's online-member count. The message DTO sends the clan id under the
 * "getOnlineUsers" type tag, and the body DTO holds the same id on its own.
 */
using System;
using Almenix.Core.Infrastructure.WebSocket;

namespace Almenix.Core.Infrastructure.Clans.Dtos
{
    [Serializable]
    public class QueryOnlineMembersBodyDTO
    {
        public string id;
    }

    [Serializable]
    public class QueryOnlineMembersMessageDTO : MessageDto
    {
        public string id;

        public static QueryOnlineMembersMessageDTO With(string clanId)
        {
            return new QueryOnlineMembersMessageDTO {id = clanId};
        }

        public override string GetType()
        {
            return "getOnlineUsers";
        }
    }
}
