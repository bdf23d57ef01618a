/*
 * DictionaryCacheDao whose key is derived by a function passed in at construction rather than by a
 * subclass override.
 */
using System;

namespace Quadevel.Core.Infrastructure.Daos
{
    public class MapCacheDao<K, V> : DictionaryCacheDao<K, V>
    {
        protected Func<V, K> KeyMapper;

        public MapCacheDao(Func<V, K> keyMapper)
        {
            // Rejected up front so GetKey never calls a null delegate.
            if (keyMapper == null)
            {
                throw new ArgumentNullException("keyMapper");
            }

            KeyMapper = keyMapper;
        }

        protected override K GetKey(V value)
        {
            return KeyMapper(value);
        }
    }
}
