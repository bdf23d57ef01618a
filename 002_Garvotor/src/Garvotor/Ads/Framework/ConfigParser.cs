/*
 * Deserializes a JSON string into Config with Newtonsoft.Json and returns the result as is.
 */
using Newtonsoft.Json;

namespace Garvotor.Ads.Framework
{
    public static class ConfigParser
    {
        public static Config Parse(string data)
        {
            var config = JsonConvert.DeserializeObject<Config>(data);
            return config;
        }
    }
}
