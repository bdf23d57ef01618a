/*
 * Message that asks for the clan of a user given by userId; its message type is "getClanByUserId"
 * and ToString prints only the user id.
 */
namespace Almenix.Core.Infrastructure.Clans
{
    using Almenix.Core.Infrastructure.WebSocket;
    using System;

    [Serializable]
    public class QueryClanDTO : MessageDto
    {
        public string userId;

        public static QueryClanDTO With(string userId)
        {
            return new QueryClanDTO { userId = userId };
        }

        public override string GetType()
        {
            return "getClanByUserId";
        }

        public override string ToString()
        {
            return $"UserId: {userId}";
        }
    }
}
