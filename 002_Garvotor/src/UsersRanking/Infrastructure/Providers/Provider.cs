/*
 * Process-wide registry of shared objects keyed by string; the key is the type's full name unless
 * an id is given. Set and Instanciate overwrite any entry under their key, and Get returns
 * default(T) for a missing key. GetOrInstanciate runs the factory only when Get finds nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UsersRanking.Infrastructure.Providers
{
    public class Provider
    {
        private static readonly Dictionary<string, object> instances = new Dictionary<string, object>();

        public static T GetOrInstanciate<T>(Func<object> instanciator, string id = null)
        {
            string targetId = typeof (T).FullName;

            if (id != null)
            {
                targetId = id;
            }

            object instance = Get<T>(id);

            // A missing or null entry runs the factory, whose result is stored under targetId and
            // returned.
            return instance == (object)default(T) ? Instanciate<T>(instanciator, targetId) : (T)instance;
        }

        public static T Instanciate<T>(Func<object> instanciator, string id)
        {
            return (T)(instances[id] = instanciator.Invoke());
        }

        public static T Get<T>(string id = null)
        {
            var targetId = typeof(T).FullName;

            if (id != null)
            {
                targetId = id;
            }

            object instance;

            if (instances.TryGetValue(targetId, out instance))
            {
                // Throws InvalidCastException if the entry under this key is not a T.
                return (T)instance;
            }

            return default(T);
        }

        public static void Set<T>(object singletonObj, string id = null)
        {
            var targetId = typeof (T).FullName;

            if (id != null)
            {
                targetId = id;
            }

            instances[targetId] = singletonObj;
        }
    }
}
