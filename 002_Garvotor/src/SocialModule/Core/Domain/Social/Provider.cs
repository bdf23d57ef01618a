using System;
using System.Collections.Generic;

namespace SocialModule.Core.Domain.Social
{
    /// <summary>
    /// Process-wide registry of shared instances, keyed by type full name or by an explicit id.
    /// </summary>
    public static class Provider
    {
        private static readonly Dictionary<string, object> instances;

        static Provider()
        {
            instances = new Dictionary<string, object>();
        }

        /// <summary>
        /// Retrieves the dependency under the type T's key.
        /// </summary>
        /// <param name="id">Optional identificator to use instead of the default type.FullName key.</param>
        /// <typeparam name="T">The type of the dependency.</typeparam>
        /// <returns>The getted dependency or null/default if no dependency is saved under the given key.</returns>
        public static T Get<T>(string id = null)
        {
            // A given id replaces the type name, so an id equal to some type's FullName shares
            // that type's slot.
            var key = typeof(T).FullName;
            if (id != null)
                key = id;
            if (instances.TryGetValue(key, out var instance) == false)
                return default(T);
            // Throws InvalidCastException if the stored object is not a T.
            return (T) instance;
        }

        /// <summary>
        /// Saves the dependency under the type T's key.
        /// </summary>
        /// <param name="singletonObj">The dependency to save</param>
        /// <param name="id">Optional identificator to use instead of the default type.FullName key.</param>
        /// <typeparam name="T">The type of the dependency.</typeparam>
        public static void Set<T>(object singletonObj, string id = null)
        {
            var key = typeof(T).FullName;
            if (id != null)
                key = id;
            // The object is not checked against T. A mismatch surfaces only when Get casts it.
            instances[key] = singletonObj;
        }

        /// <summary>
        /// Retrieves the dependency under the type T's key, or instanciate a dependency if no one is saved.
        /// </summary>
        /// <param name="instanciator">Function that instanciates the dependency in case that no one is saved.</param>
        /// <param name="id">Optional identificator to use instead of the default type.FullName key.</param>
        /// <typeparam name="T">The type of the dependency.</typeparam>
        public static T GetOrInstanciate<T>(System.Func<object> instanciator, string id = null)
        {
            var key = typeof(T).FullName;
            if (id != null)
                key = id;
            object instance = Get<T>(key);
            // A stored null counts as missing, so the instanciator runs again.
            if (instance != (object) default(T))
                return (T) instance;
            return Instanciate<T>(instanciator, key);
        }

        public static T Instanciate<T>(System.Func<object> instanciator, string id)
        {
            // Stores unconditionally, overwriting any existing entry under the id.
            return (T) (instances[id] = instanciator.Invoke());
        }

        /// <summary>
        /// Removes every entry; the next Provide call builds fresh instances, while callers holding
        /// old references keep them.
        /// </summary>
        public static void Flush()
        {
            instances.Clear();
        }
    }
}
