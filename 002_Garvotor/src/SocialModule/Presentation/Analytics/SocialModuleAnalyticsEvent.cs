/*
 * Collects an analytics event's name and typed properties and hands them to a Trackable.
 * AddProperty files each value by type into one of three dictionaries, where a repeated key
 * overwrites the earlier value. Parse then sets the name and replays each dictionary through the
 * matching Set call, and ToString renders the same data as text.
 */
using System.Collections.Generic;
using System.Linq;
using SocialModule.Core.Domain.Events;

namespace SocialModule.Presentation.Analytics
{
    public class SocialModuleAnalyticsEvent : AnalyticsEvent
    {
        public string Name { get; set; }

        private readonly IDictionary<string, string> stringProperties = new Dictionary<string, string>();
        private readonly IDictionary<string, long> numberProperties = new Dictionary<string, long>();
        private readonly IDictionary<string, float> floatProperties = new Dictionary<string, float>();

        public void AddProperty(string key, string value)
        {
            stringProperties[key] = value;
        }

        /// <summary>
        /// The int is widened to long and kept with the long values, so an int and a long under the
        /// same key overwrite each other. The same key in the string or float dictionary stays
        /// separate.
        /// </summary>
        public void AddProperty(string key, int value)
        {
            numberProperties[key] = value;
        }

        public void AddProperty(string key, long value)
        {
            numberProperties[key] = value;
        }

        public void AddProperty(string key, float value)
        {
            floatProperties[key] = value;
        }

        public override string ToString()
        {
            return string.Format("Name: {0}, StringProperties: {1}, NumberProperties: {2}, FloatProperties: {3}",
                Name,
                ToFormatString(stringProperties),
                ToFormatString(numberProperties),
                ToFormatString(floatProperties));
        }

        /// <summary>
        /// For example, {"tab": "clan", "source": "menu"} becomes "tab='clan', source='menu'", and
        /// an empty dictionary gives an empty string. The order follows dictionary enumeration.
        /// </summary>
        private static string ToFormatString<TKey, TValue>(IDictionary<TKey, TValue> dictionary, string format = @"{0}='{1}'")
        {
            return string.Join(", ", dictionary.Select(kv => string.Format(format, kv.Key, kv.Value)).ToArray());
        }

        private static void ForEach<T>(IEnumerable<T> list, System.Action<T> action)
        {
            foreach (var element in list)
            {
                action(element);
            }
        }

        public void Parse(Trackable t)
        {
            t.SetEventName(Name);
            ForEach(stringProperties.Keys, k => { t.SetString(k, stringProperties[k]); });
            ForEach(numberProperties.Keys, k => { t.SetLong(k, numberProperties[k]); });
            ForEach(floatProperties.Keys, k => { t.SetFloat(k, floatProperties[k]); });
        }
    }
}
