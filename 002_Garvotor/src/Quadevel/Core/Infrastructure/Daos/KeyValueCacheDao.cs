/*
 * Generic key-value cache over a plain Dictionary; reads and writes can be overridden, and keys
 * are given by the caller rather than derived.
 */
using System.Collections.Generic;

namespace Quadevel.Core.Infrastructure.Daos
{
    public class KeyValueCacheDao<K, V>
	{
		protected Dictionary<K, V> dictionary = new Dictionary<K, V>();

        public KeyValueCacheDao()
		{
		}
        
        public Dictionary<K, V> GetCache()
        {
            return dictionary;
        }

        /// <summary>
        /// A missing key gives default(V), null for reference types, so a stored default value
        /// cannot be told apart from an absent key.
        /// </summary>
        public virtual V GetValue(K key)
        {
            if(dictionary.TryGetValue(key, out V value))
            {
                return value;
            } else
            {
                return default(V);
            }
        }

        public virtual void Save(K key, V value)
        {
            // Indexer assignment overwrites an existing key instead of throwing.
            dictionary[key] = value;

        }

        public virtual void Delete(K key)
        {
            dictionary.Remove(key);
        }

        public virtual void DeleteAll()
        {
            dictionary.Clear();
        }

        public void ClearCache()
        {
            dictionary.Clear();
        }
    }
}
