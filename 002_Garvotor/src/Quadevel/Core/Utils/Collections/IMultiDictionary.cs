/*
 * Dictionary that groups values in an IList under each key. Count, ListCount and TotalCount give
 * the number of keys, the size of one key's list, and the overall number of values. Values can be
 * added, moved to another key, removed one at a time, or taken from a key's list with Pop and
 * Shift.
 */
using System.Collections.Generic;

namespace Quadevel.Core.Utils.Collections
{
    public interface IMultiDictionary<K, V>
    {
        int Count { get; }
        int ListCount(K key);
        int TotalCount { get; }
        IEnumerable<K> Keys { get; }
        IEnumerable<V> Values { get; }
        void Add(K key, V value);
        void AddRange(K key, IEnumerable<V> values);
        bool Move(K fromKey, K toKey);
        bool Remove(K key);
        bool Remove(K key, V value);
        bool RemoveAt(K key, int index);
        void Clear();
        bool ContainsKey(K key);
        IList<V> Get(K key);
        IList<V> this[K key] { get; }
        V Pop(K key);
        V Shift(K key);
    }
}
