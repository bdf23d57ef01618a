/*
 * Process-wide static registry of shared objects. Keys are strings: the type's full name by
 * default, or an explicit id when one is given. GetOrInstanciate returns the stored object or
 * builds it with the supplied factory, stores it and returns it. Flush empties the registry so
 * that later requests build fresh objects.
 */
using System;
using System.Collections.Generic;

namespace Almenix.Infrastructure.Factories
{
    public static class Provider
    {

        private static readonly Dictionary<string, object> instances;

        static Provider()
        {
            instances = new Dictionary<string, object>();
        }

        public static T Get<T>(string id = null)
        {
            string callerTypeFullName = typeof(T).FullName;            
            // An explicit id replaces the type-name key. Two types can therefore share one entry,
            // and one type can hold several instances under different ids.
            if (id != null)
            {
                callerTypeFullName = id;
            }
            
            object instance;
            if (instances.TryGetValue(callerTypeFullName, out instance))
            {
                // If the entry under this key holds a different type, for example when an id is
                // shared, this cast throws InvalidCastException.
                return (T) instance;
            }

            // A missing key gives null for reference types and zero values for value types.
            return default(T);
        }

        public static void Set<T>(T singletonObj, string id = null)
        {
            string callerTypeFullName = typeof(T).FullName;
            if (id != null)
            {
                callerTypeFullName = id;
            }

            instances[callerTypeFullName] = singletonObj;
        }

        public static T GetOrInstanciate<T>(Func<T> instanciator, string id = null)
        {
            string callerTypeFullName = typeof(T).FullName;
            if (id != null)
            {
                callerTypeFullName = id;
            }

            // The computed key goes in as the id, so Get uses it verbatim instead of recomputing
            // it.
            var instance = Get<T>(callerTypeFullName);

            // For reference types, both a missing entry and a stored null lead on to the factory.
            if (!ReferenceEquals(instance, default(T))) 
                return (T) instance;
            
            return Instanciate<T>(instanciator, callerTypeFullName);
        }
        
        public static T Instanciate<T>(Func<T> instanciator, string id)
        {
            // Any existing entry under this id is overwritten, and whatever the factory returns is
            // stored, null included.
            return (T)(instances[id] = instanciator());
        }
        
        public static void Flush()
        {
            // Objects already handed out stay in use by their holders. Only later requests get new
            // instances.
            instances.Clear();
        }
        
    }
}
