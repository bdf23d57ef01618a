/*
 * Serializable wrapper for the array of clan search items in a reply.
 */
namespace Almenix.Core.Infrastructure.Clans
{
    using System;

    [Serializable]
    public class SearchClanItemsDto
    {
        public SearchClanItemDto[] items;
    }
}
