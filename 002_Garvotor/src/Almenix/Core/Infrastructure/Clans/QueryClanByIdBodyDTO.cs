/*
 * Serializable body holding a single clan id string.
 */
namespace Almenix.Core.Infrastructure.Clans
{
    using System;

    [Serializable]
    public class QueryClanByIdBodyDTO
    {
        public string id;
    }
}
