using System;
using System.Collections.Generic;
using System.Linq;

namespace Garvotor.Collections
{
    /// <summary>
    /// The shop's walks over a Map: each entry in turn, and a map built from groups keyed alike,
    /// where the first element of each group stands for it.
    /// </summary>
    public static class MapEnumerations
    {
        public static void ForEach<K, V>(this Map<K, V> map, Action<K, V> action)
        {
            foreach (var key in map.Keys().ToList())
            {
                action(key, map[key]);
            }
        }

        public static Map<K, V> ToMap<K, V>(this IEnumerable<IGrouping<K, V>> groups)
        {
            var map = Map.Empty<K, V>();
            foreach (var group in groups)
            {
                map.Put(group.Key, group.First());
            }
            return map;
        }
    }
}
