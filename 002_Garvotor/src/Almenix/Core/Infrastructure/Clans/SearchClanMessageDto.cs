/*
 * Message for a clan search, with type "searchClan"; With copies name, location, type, members,
 * from and size from a SearchCondition. WebSocketClanService.SearchClan sends it and expects a
 * SearchClanItemsDto reply.
 */
namespace Almenix.Core.Infrastructure.Clans
{
    using Domain.Clans;
    using WebSocket;
    using System;

    [Serializable]
    public class SearchClanMessageDto : MessageDto
    {
        public string name;
        public string location;
        public string type;
        public string members;
        public string from;
        public string size;

        public static SearchClanMessageDto With(SearchCondition searchCondition)
        {
            return new SearchClanMessageDto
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
            return "searchClan";
        }
    }
}
