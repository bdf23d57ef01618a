using System;
using System.Collections.Generic;

namespace Garvotor.Sylania.Shared.Infrastructure.Provider
{
    /// <summary>
    /// The program's registry of shared instances, one per type. An instance is kept under the
    /// type argument given when it is set (not its runtime type), and found under that same type.
    /// </summary>
    public static class DependencyProvider
    {
        private static readonly Dictionary<Type, object> instances = new Dictionary<Type, object>();

        public static void Set<T>(T instance)
        {
            instances[typeof(T)] = instance;
        }

        public static T Get<T>()
        {
            object instance;
            if (!instances.TryGetValue(typeof(T), out instance))
            {
                throw new InvalidOperationException("No instance of " + typeof(T).FullName +
                                                    " has been set in DependencyProvider");
            }

            return (T) instance;
        }

        public static T GetOrInstanciate<T>(Func<T> create)
        {
            object instance;
            if (instances.TryGetValue(typeof(T), out instance))
            {
                return (T) instance;
            }

            var created = create();
            instances[typeof(T)] = created;
            return created;
        }
    }
}
