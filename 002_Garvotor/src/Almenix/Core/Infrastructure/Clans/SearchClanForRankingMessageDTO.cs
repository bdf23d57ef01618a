/*
 * Message that asks for the clan ranking, with type "getClansRanking"; it carries the same search
 * fields as SearchClanMessageDto but a different message type.
 */
namespace Almenix.Core.Infrastructure.Clans
{
    using Domain.Clans;
    using WebSocket;
    using System;

    [Serializable]
    public class SearchClanForRankingMessageDTO : MessageDto
    {
        public string name;
        public string location;
        public string type;
        public string members;
        public string from;
        public string size;

        /// <summary>
        /// Copies all six SearchCondition fields unchanged as strings, so paging values such as
        /// from "0" travel as text.
        /// </summary>
        public static SearchClanForRankingMessageDTO With(SearchCondition searchCondition)
        {
            return new SearchClanForRankingMessageDTO
            {
                name = searchCondition.name,
                location = searchCondition.location,
                type = searchCondition.type,
                members = searchCondition.members,
                from = searchCondition.from,
                size = searchCondition.size
            };
        }

        public override string GetType()
        {
            return "getClansRanking";
        }
    }
}
