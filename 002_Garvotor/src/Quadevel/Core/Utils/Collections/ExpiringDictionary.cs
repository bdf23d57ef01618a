using System;
using System.Collections.Generic;
using System.Linq;

namespace Quadevel.Core.Utils.Collections
{
    /// <summary>
    /// A dictionary whose entries drop out once they have been held longer than the given time
    /// since they were added or last updated.
    /// </summary>
    public class ExpiringDictionary<K, V>
    {
        private readonly TimeSpan expiresAfter;
        private readonly Dictionary<K, KeyValuePair<V, DateTime>> entries = new Dictionary<K, KeyValuePair<V, DateTime>>();

        public ExpiringDictionary(TimeSpan expiresAfter)
        {
            this.expiresAfter = expiresAfter;
        }

        public IEnumerable<V> Values
        {
            get { return GetAll().Values; }
        }

        public void Add(K key, V value)
        {
            lock (entries)
            {
                RemoveExpired();
                entries.Add(key, new KeyValuePair<V, DateTime>(value, DateTime.UtcNow));
            }
        }

        public void Update(K key, V value)
        {
            lock (entries)
            {
                entries[key] = new KeyValuePair<V, DateTime>(value, DateTime.UtcNow);
            }
        }

        public bool TryGetValue(K key, out V value)
        {
            lock (entries)
            {
                RemoveExpired();
                KeyValuePair<V, DateTime> entry;
                bool found = entries.TryGetValue(key, out entry);
                value = found ? entry.Key : default(V);
                return found;
            }
        }

        public bool Remove(K key)
        {
            lock (entries)
            {
                return entries.Remove(key);
            }
        }

        public void Clear()
        {
            lock (entries)
            {
                entries.Clear();
            }
        }

        public Dictionary<K, V> GetAll()
        {
            lock (entries)
            {
                RemoveExpired();
                return entries.ToDictionary(e => e.Key, e => e.Value.Key);
            }
        }

        private void RemoveExpired()
        {
            DateTime now = DateTime.UtcNow;
            foreach (K key in entries.Where(e => now - e.Value.Value > expiresAfter).Select(e => e.Key).ToList())
            {
                entries.Remove(key);
            }
        }
    }
}
