/*
 * Abstract in-memory cache keyed by a key derived from each value. Subclasses supply GetKey, and
 * Insert and Update both store the value under that key, replacing any earlier value.
 */
using System.Collections.Generic;
using System.Linq;
using Functional.Maybe;

namespace Quadevel.Core.Infrastructure.Daos
{
    public abstract class DictionaryCacheDao<K, V>
    {
        protected readonly Dictionary<K, V> Dictionary = new Dictionary<K, V>();

        protected DictionaryCacheDao()
        {
        }

        protected abstract K GetKey(V value);

        public virtual Maybe<V> Get(K key)
        {
            // A null key returns Nothing instead of reaching Dictionary.TryGetValue, which throws
            // on null.
            if (key == null)
            {
                return Maybe<V>.Nothing;
            }

            V value;
            return Dictionary.TryGetValue(key, out value) ? value.ToMaybe() : Maybe<V>.Nothing;
        }

        public virtual IEnumerable<V> GetAll()
        {
            // Copies the values into an array, so callers can keep the result while the cache
            // changes.
            return Dictionary.Values.ToArray();
        }

        /// <summary>
        /// Hands out the live dictionary itself, so changes made through it affect the cache
        /// directly.
        /// </summary>
        public Dictionary<K, V> GetCache()
        {
            return Dictionary;
        }

        public virtual void Insert(V value)
        {
            var key = GetKey(value);
            Dictionary[key] = value;
        }

        public virtual void InsertAll(IEnumerable<V> list)
        {
            foreach (var v in list)
            {
                Insert(v);
            }
        }

        public virtual void Update(V value)
        {
            Dictionary[GetKey(value)] = value;
        }

        public virtual void Delete(K key)
        {
            Dictionary.Remove(key);
        }

        public virtual void DeleteAll()
        {
            Dictionary.Clear();
        }

        public virtual void ClearCache()
        {
            Dictionary.Clear();
        }
    }
}
