/*
 * Stores values under their runtime type and looks them up by a requested type, falling back to
 * the first stored value that is an instance of it and caching that answer under the requested
 * type.
 */
using System;
using System.Collections.Generic;

namespace Quadevel.Core.Utils.Collections {

    public class TypeDictionary<V> {

        private Dictionary<Type, V> cached = new Dictionary<Type, V>();

        private List<V> values = new List<V>();

        public TypeDictionary() {
        }

        public bool ContainsType(Type target) {
            return cached.ContainsKey(target);

        }

        public void Add(V value) {
            // A second value of the same runtime type replaces the first in the lookup, but both
            // stay in Values.
            cached[value.GetType()] = value;
            values.Add(value);
        }

        public V Get<T>() {
            return Get(typeof(T));
        }

        public V Get(Type type) {
            if (ContainsType(type)) {
                return cached[type];
            }
            // Scans in dictionary order, including earlier cached answers; returns default(V) when
            // nothing matches.
            foreach (V value in cached.Values) {
                if (type.IsInstanceOfType(value)) {
                    V result = value;
                    cached[type] = result;
                    return result;
                }
            }
            return default(V);
        }

        public IEnumerable<V> Values {
            get { return values; }
        }

    }

}
