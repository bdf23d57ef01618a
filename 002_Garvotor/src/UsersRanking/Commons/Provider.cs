/*
 * Keeps a process-wide registry of objects keyed by a string. The key defaults to the requested
 * type's full name, so each type has one shared instance unless callers pass their own id. Entries
 * are never removed, and Set and Instanciate replace any existing entry under the same key.
 */
using System;
using System.Collections.Generic;

namespace UsersRanking.Commons {
    public class Provider {
        private static readonly Dictionary<string, object> instances = new Dictionary<string, object>();

        /// <summary>
        /// Calls instanciator only when the lookup misses. The new object is stored first and then
        /// cast to T, so a factory that returns the wrong type fails at the cast with its result
        /// already stored.
        /// </summary>
        public static T GetOrInstanciate<T>(Func<object> instanciator, string id = null) {
            var key = typeof(T).FullName;
            if (id != null) {
                key = id;
            }

            var instance = Get<T>(id);
            if ((object)instance != (object)default(T)) {
                return instance;
            }

            return Instanciate<T>(instanciator, key);
        }

        public static T Instanciate<T>(Func<object> instanciator, string id) {
            return (T)(instances[id] = instanciator.Invoke());
        }

        /// <summary>
        /// A miss returns default(T), which is null for classes, instead of throwing.
        /// </summary>
        public static T Get<T>(string id = null) {
            var key = typeof(T).FullName;
            if (id != null) {
                key = id;
            }

            object singletonObj;
            if (instances.TryGetValue(key, out singletonObj)) {
                return (T)singletonObj;
            }

            return default(T);
        }

        public static void Set<T>(object singletonObj, string id = null) {
            var key = typeof(T).FullName;
            if (id != null) {
                key = id;
            }
            instances[key] = singletonObj;
        }
    }
}
