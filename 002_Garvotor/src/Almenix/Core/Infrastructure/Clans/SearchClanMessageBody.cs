/*
 * Serializable search body with the six SearchCondition fields; FromSearchCondition copies each
 * one across unchanged, so a null field in the condition stays null here.
 */
namespace Almenix.Core.Infrastructure.Clans
{
    using Domain.Clans;
    using System;

    [Serializable]
    public class SearchClanMessageBody
    {
        public string name;
        public string location;
        public string type;
        public string members;
        public string from;
        public string size;

        public static SearchClanMessageBody FromSearchCondition(SearchCondition searchCondition)
        {
            return new SearchClanMessageBody
            {
                name = searchCondition.name,
                location = searchCondition.location,
                type = searchCondition.type,
                members = searchCondition.members,
                from = searchCondition.from,
                size = searchCondition.size
            };
        }
    }
}
