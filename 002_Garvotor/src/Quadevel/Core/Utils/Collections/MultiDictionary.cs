/*
 * Maps each key to a list of values kept in insertion order, over a backing dictionary of lists
 * that a subclass may supply through the protected constructor. Count is the number of keys, while
 * TotalCount is the number of values across all lists. Every method that adds or removes values
 * adjusts TotalCount together with the list, so the two stay in step. The single-value and range
 * removals drop a key once its list becomes empty. Get hands out read-only views, and Pop and
 * Shift take values off the end or the front of a key's list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Quadevel.Core.Utils.Collections {

    public class MultiDictionary<K, V> : IMultiDictionary<K, V> {

        /// <summary>
        /// Sum of all list lengths, kept up to date on each change instead of being recomputed.
        /// </summary>
        public int TotalCount { get; private set; }

        protected IDictionary<K, List<V>> dictionary;

        public MultiDictionary() : this(new Dictionary<K, List<V>>()) {
        }

        protected MultiDictionary(IDictionary<K, List<V>> dictionary) {
            this.dictionary = dictionary;
        }

        public int Count {
            get { return dictionary.Count; }
        }

        public int ListCount(K key) {
            List<V> values;
            if (dictionary.TryGetValue(key, out values)) {
                return values.Count;
            }
            return 0;
        }

        public IEnumerable<K> Keys {
            get { return dictionary.Keys; }
        }

        /// <summary>
        /// Flattens the lists lazily, key by key, so each enumeration walks the dictionary again.
        /// </summary>
        public IEnumerable<V> Values {
            get {
                foreach (var list in dictionary.Values) {
                    foreach (V value in list) {
                        yield return value;
                    }
                }
            }
        }

        public void Add(K key, V value) {
            List<V> values;
            if (!dictionary.TryGetValue(key, out values)) {
                values = new List<V>();
                dictionary[key] = values;
            }
            values.Add(value);
            TotalCount++;
        }

        public void AddRange(K key, IEnumerable<V> values) {
            List<V> list;
            if (!dictionary.TryGetValue(key, out list)) {
                list = new List<V>();
                dictionary[key] = list;
            }
            list.AddRange(values);
            // Adds the number of supplied values; an empty sequence still leaves the key with an
            // empty list.
            TotalCount += values.Count();
        }

        /// <summary>
        /// Moves the whole list. If toKey already has values, fromKey's values are appended after
        /// them. TotalCount is untouched because no value is added or lost. Returns false and
        /// changes nothing when fromKey is absent.
        /// </summary>
        public bool Move(K fromKey, K toKey) {
            List<V> values;
            if (dictionary.TryGetValue(fromKey, out values)) {
                dictionary.Remove(fromKey);
                List<V> toValues;
                if (dictionary.TryGetValue(toKey, out toValues)) {
                    toValues.AddRange(values);
                } else {
                    dictionary.Add(toKey, values);
                }
                return true;
            }
            return false;
        }

        public bool Remove(K key) {
            List<V> values;
            // The list is read first so that its length can be subtracted once the key is gone.
            if (dictionary.TryGetValue(key, out values) && dictionary.Remove(key)) {
                TotalCount -= values.Count;
                return true;
            }
            return false;
        }

        public bool Remove(K key, V value) {
            List<V> values;
            if (dictionary.TryGetValue(key, out values) && values.Remove(value)) {
                TotalCount--;
                if (values.Count == 0) {
                    dictionary.Remove(key);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// An out-of-range index returns false instead of throwing.
        /// </summary>
        public bool RemoveAt(K key, int index) {
            List<V> values;
            if (dictionary.TryGetValue(key, out values) && (index >= 0) && (index < values.Count)) {
                values.RemoveAt(index);
                TotalCount--;
                if (values.Count == 0) {
                    dictionary.Remove(key);
                }
                return true;
            }
            return false;
        }

        public void RemoveRange(K key, int index, int count) {
            List<V> values;
            if (dictionary.TryGetValue(key, out values)) {
                // Clamps count to what remains after index, e.g. 5 values, index 3 and count 10
                // give count 2.
                count = Math.Min(count, values.Count - index);
                values.RemoveRange(index, count);
                TotalCount -= count;
                if (values.Count == 0) {
                    dictionary.Remove(key);
                }
            }
        }

        public void Clear() {
            dictionary.Clear();
            TotalCount = 0;
        }

        public bool ContainsKey(K key) {
            return dictionary.ContainsKey(key);
        }

        public IList<V> Get(K key) {
            List<V> values;
            if (dictionary.TryGetValue(key, out values)) {
                return values.AsReadOnly();
            }
            return null;
        }

        public IList<V> this[K key] {
            get { return Get(key); }
        }

        /// <summary>
        /// Returns default(V) when the key is absent or its list is empty, so a stored default
        /// value can't be told apart from a miss.
        /// </summary>
        public V Pop(K key) {
            List<V> values;
            if (dictionary.TryGetValue(key, out values)) {
                // Holds the list length; the last element sits at lastIndex - 1.
                int lastIndex = values.Count;
                if (lastIndex > 0) {
                    V value = values[lastIndex - 1];
                    values.RemoveAt(lastIndex - 1);
                    TotalCount--;
                    if (values.Count == 0) {
                        dictionary.Remove(key);
                    }
                    return value;
                }
            }
            return default(V);
        }

        /// <summary>
        /// Works like Pop but takes the first value; RemoveAt(0) shifts the remaining items down by
        /// one.
        /// </summary>
        public V Shift(K key) {
            List<V> values;
            if (dictionary.TryGetValue(key, out values)) {
                if (values.Count > 0) {
                    V value = values[0];
                    values.RemoveAt(0);
                    TotalCount--;
                    if (values.Count == 0) {
                        dictionary.Remove(key);
                    }
                    return value;
                }
            }
            return default(V);
        }

    }

}
