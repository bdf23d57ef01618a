using System;
using System.Collections.Generic;

namespace ItemRequests.Infrastructure.Providers {
    /// <summary>
    /// Process-wide store of shared instances, keyed by an explicit id or else by the type's full
    /// name. Not synchronized, so it is meant to be used from one thread.
    /// </summary>
    public static class Provider {
        private static readonly Dictionary<string, object> instances = new Dictionary<string, object>();

        /// <summary>
        /// The instanciator must return the instance of the object.
        /// The instanciator will be called just once, at the first time and then its result will cached
        /// or nothing if the object is already stored.
        /// </summary>
        public static T GetOrInstanciate<T>(Func<object> instanciator, string id = null) {
            var key = typeof(T).FullName;
            if (id != null) {
                key = id;
            }
            object obj = Get<T>(id);
            // A null or default stored value counts as absent, so the instanciator runs again and
            // overwrites that entry.
            if (obj != (object) default(T)) {
                return (T) obj;
            }
            return Instanciate<T>(instanciator, key);
        }

        public static T Instanciate<T>(Func<object> instanciator, string id) {
            // Stores under the given key, replacing any earlier entry, and returns the new value.
            return (T) (instances[id] = instanciator());
        }

        public static T Get<T>(string id = null) {
            var key = typeof(T).FullName;
            if (id != null) {
                key = id;
            }

            if (instances.TryGetValue(key, out var entity)) {
                // Throws InvalidCastException if the key holds an object of another type, as when
                // an id is shared across types.
                return (T) entity;
            }
            return default(T);
        }

        public static void Set<T>(object singletonObj, string id = null) {
            var key = typeof(T).FullName;
            if (id != null) {
                key = id;
            }
            // Replaces any existing entry, including one made by GetOrInstanciate.
            instances[key] = singletonObj;
        }
    }
}
