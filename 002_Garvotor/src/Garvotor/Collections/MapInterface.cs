/*
 * Generic key-value map contract. Get and Remove return Maybe values, so an absent value is
 * expressed in the return type rather than by a sentinel. The map also offers an indexer, a size
 * and listings of keys and values.
 */
using System.Collections.Generic;
using Functional.Maybe;

namespace Garvotor.Collections
{
    public interface Map<K, V>
    {
        bool IsEmpty();
        bool ContainsKey(K key);
        Maybe<V> Get(K key);
        void Put(K key, V value);
        V this[K key] { get; set; }
        Maybe<V> Remove(K key);
        int Size();
        IEnumerable<K> Keys();
        List<V> Values();
    }

}
