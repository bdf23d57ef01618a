/*
 * Holds one configuration entry as a key and a string value, serialised by Json.NET under the
 * names key and value.
 */
using Newtonsoft.Json;

namespace Garvotor.Sylania.AppConfiguration.Model
{
    public class AppConfig
    {
        public const string WIP = "WIP_";
        [JsonProperty("key")]
        private readonly string key;
        [JsonProperty("value")]
        private readonly string value;

        public AppConfig(string key, string value)
        {
            this.key = key;
            this.value = value;
        }

        public string GetKey()
        {
            return key;
        }

        public string GetString()
        {
            return value;
        }

        /// <summary>
        /// Unparseable text gives false, because TryParse leaves its output false on failure;
        /// "TRUE" and "true" both give true.
        /// </summary>
        public bool GetBoolean()
        {
            bool.TryParse(value.ToLower(), out var booleanValue);
            return booleanValue;
        }
        
        /// <summary>
        /// Equality and the hash use only the key, so two entries with the same key and different
        /// values count as equal.
        /// </summary>
        protected bool Equals(AppConfig other)
        {
            return string.Equals(key, other.key);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((AppConfig) obj);
        }

        public override int GetHashCode()
        {
            return key != null ? key.GetHashCode() : 0;
        }

        /// <summary>
        /// Marks entries whose key starts with "WIP_", such as the keys of in-progress toggles.
        /// </summary>
        public bool IsInProgress()
        {
            return key.StartsWith(WIP);
        }
    }
}
