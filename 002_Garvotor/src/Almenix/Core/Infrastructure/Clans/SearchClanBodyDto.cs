/*
 * Serializable search body: a clan name plus from and size, all as strings.
 */
namespace Almenix.Core.Infrastructure.Clans
{
    using System;

    [Serializable]
    public class SearchClanBodyDto
    {
        public string name;
        public string from;
        public string size;
    }
}
