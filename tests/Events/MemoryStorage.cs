/*
 * Keeps local persistence values in one dictionary, keyed by string and shared by strings, ints
 * and longs.
 */
using System.Collections.Generic;
using Garvotor.Sylania.Shared.Infrastructure;
using Functional.Maybe;

namespace Tests.Events
{
    /// <summary>
    /// The device's local persistence, in memory.
    /// </summary>
    public class MemoryStorage : LocalPersistence
    {
        /// <summary>
        /// A key saved again with another type overwrites the earlier value.
        /// </summary>
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public void Save(string key, string value) => values[key] = value;
        public void Save(string key, int value) => values[key] = value;
        public void Save(string key, long value) => values[key] = value;
        public Maybe<string> GetString(string key) => Get<string>(key);
        public Maybe<int> GetInt(string key) => Get<int>(key);
        public Maybe<long> GetLong(string key) => Get<long>(key);
        /// <summary>
        /// Removing a missing key does nothing.
        /// </summary>
        public void Delete(string key) => values.Remove(key);

        /// <summary>
        /// Unboxes with the requested type. Save("k", 5) followed by GetLong("k") throws
        /// InvalidCastException, because a boxed int cannot be unboxed as long.
        /// </summary>
        private Maybe<T> Get<T>(string key)
        {
            return values.ContainsKey(key) ? ((T) values[key]).ToMaybe() : Maybe<T>.Nothing;
        }
    }
}
