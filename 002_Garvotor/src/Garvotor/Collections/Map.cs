/*
 * Builds Map instances backed by a Dictionary: from a list of key-value entries, as an empty map,
 * or by wrapping an existing Dictionary. DictionaryMap forwards each Map operation to that inner
 * Dictionary. Its Get and Remove report a missing key as a Maybe instead of throwing.
 */
using System.Collections.Generic;
using System.Linq;
using Functional.Maybe;
using JetBrains.Annotations;

namespace Garvotor.Collections {
    public static class Map {
        public static Map<K, V> Of<K, V>(params Entry<K, V>[] values) {
            DictionaryMap<K, V> map = new DictionaryMap<K, V>();
            // Entries are put in order, so a repeated key keeps the value of its last entry; e.g.
            // Of(Create(1, "a"), Create(1, "b")) maps 1 to "b".
            foreach (Entry<K, V> entry in values) {
                map.Put(entry.Key, entry.Value);
            }
            return map;
        }

        public static Map<K, V> Empty<K, V>() {
            return new DictionaryMap<K, V>();
        }

        public static Map<K, V> ToMap<K, V>(this Dictionary<K, V> dictionary) {
            // The Dictionary is wrapped, not copied, so changes made through the map and through
            // the dictionary show in both.
            return new DictionaryMap<K, V>(dictionary);
        }

        public class Entry<K, V> {
            public K Key { get; private set; }

            public V Value { get; private set; }

            public Entry(K key, V value) {
                Key = key;
                Value = value;
            }
        }
    }

    public static class Entry {
        /// <summary>
        /// Lets callers build an entry with inferred type arguments instead of writing K and V.
        /// </summary>
        public static Map.Entry<K, V> Create<K, V>(K key, V value) { return new Map.Entry<K, V>(key, value); }
    }

    internal class DictionaryMap<K, V> : Map<K, V> {
        private readonly Dictionary<K, V> innerDictionary;

        internal DictionaryMap() : this(new Dictionary<K, V>()) { }

        internal DictionaryMap(Dictionary<K, V> innerDictionary) { this.innerDictionary = innerDictionary; }

        public bool IsEmpty() { return innerDictionary.Count == 0; }

        public bool ContainsKey(K key) { return innerDictionary.ContainsKey(key); }

        public Maybe<V> Get(K key) {
            return innerDictionary.Lookup(key);
        }

        /// <summary>
        /// Indexer assignment overwrites an existing key instead of failing as Dictionary.Add
        /// would.
        /// </summary>
        public void Put(K key, V value) { innerDictionary[key] = value; }

        public V this[K key] {
            // Unlike Get, this getter throws KeyNotFoundException for a missing key.
            get { return innerDictionary[key]; }
            set { Put(key, value); }
        }

        public Maybe<V> Remove(K key) {
            // A missing key yields Nothing; a present key is removed and its old value returned.
            if (!innerDictionary.ContainsKey(key)) {
                return Maybe<V>.Nothing;
            }

            V result = innerDictionary[key];
            innerDictionary.Remove(key);
            return result.ToMaybe();
        }

        public int Size() { return innerDictionary.Count; }

        public IEnumerable<K> Keys() { return innerDictionary.Keys; }

        /// <summary>
        /// Keys hands out the live key collection, while Values copies into a new List that does
        /// not follow later changes.
        /// </summary>
        public List<V> Values() { return new List<V>(innerDictionary.Values); }
    }
}
