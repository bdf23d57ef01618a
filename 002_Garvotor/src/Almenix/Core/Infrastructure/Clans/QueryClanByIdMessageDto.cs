/*
 * Message that asks for one clan by id; With fills the id and GetType supplies the "getClanById"
 * message type.
 */
namespace Almenix.Core.Infrastructure.Clans
{
    using Almenix.Core.Infrastructure.WebSocket;
    using System;

    [Serializable]
    public class QueryClanByIdMessageDto : MessageDto
    {
        public string id;

        public static QueryClanByIdMessageDto With(string id)
        {
            return new QueryClanByIdMessageDto { id = id };
        }

        public override string GetType()
        {
            return "getClanById";
        }
    }
}
