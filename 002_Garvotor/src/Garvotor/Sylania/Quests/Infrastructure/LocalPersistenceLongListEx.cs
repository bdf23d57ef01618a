/*
 * Stores an id list under a key as one comma separated string and reads it back; a key with no
 * stored string reads as an empty list.
 */
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.Shared.Infrastructure;
using Functional.Maybe;

namespace Garvotor.Sylania.Quests.Infrastructure
{
    /// <summary>
    /// A list of ids kept in local persistence as one comma separated string.
    /// </summary>
    public static class LocalPersistenceLongListEx
    {
        public static List<long> GetLongList(this LocalPersistence storage, string key)
        {
            // Empty entries are dropped, so "4,,7" reads as [4, 7] and a stored empty string reads
            // as an empty list. A non-numeric entry makes long.Parse throw.
            return storage.GetString(key)
                .Select(value => value.Split(new[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries)
                    .Select(long.Parse).ToList())
                .OrElse(new List<long>());
        }

        public static void Save(this LocalPersistence storage, string key, IEnumerable<long> values)
        {
            storage.Save(key, string.Join(",", values.Select(value => value.ToString()).ToArray()));
        }
    }
}
