using System.Collections;
using System.Collections.Generic;

namespace Garvotor.Analytics.Data
{
    /// <summary>
    /// The named values sent with an event or kept about a user.
    /// </summary>
    public class Properties : IEnumerable<KeyValuePair<string, object>>
    {
        public Properties()
        {
            Data = new Dictionary<string, object>();
        }

        public Properties(Dictionary<string, object> data)
        {
            Data = new Dictionary<string, object>(data);
        }

        public Dictionary<string, object> Data { get; private set; }

        public object this[string key]
        {
            get { return Data[key]; }
        }

        /// <summary>
        /// A key already present is refused, as the dictionary refuses it.
        /// </summary>
        public void Add(string key, object value)
        {
            Data.Add(key, value);
        }

        /// <summary>
        /// A new set with these values and then the other's, the other's winning on a shared key.
        /// </summary>
        public Properties Merge(Properties other)
        {
            var merged = new Properties();
            foreach (var property in Data)
            {
                merged.Data[property.Key] = property.Value;
            }
            foreach (var property in other.Data)
            {
                merged.Data[property.Key] = property.Value;
            }
            return merged;
        }

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator()
        {
            return Data.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
