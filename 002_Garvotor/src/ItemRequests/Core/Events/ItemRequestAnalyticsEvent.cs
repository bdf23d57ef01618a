/*
 * Gathers an analytics event's name and typed properties, then replays them onto a Trackable. Each
 * property goes into one of three dictionaries by value type, and int and long share the long
 * dictionary, so re-adding a key of the same kind overwrites its earlier value. Parse sends the
 * name first, then the string, whole-number and float properties through the matching setter, and
 * ToString renders the same data for logs.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ItemRequests.Core.Events
{
    /**
     * Custom analytics event class for ItemRequest
     */
    public class ItemRequestAnalyticsEvent : AnalyticsEvent
    {
        private readonly IDictionary<string, string> stringProperties = new Dictionary<string, string>();
        private readonly IDictionary<string, long> numberProperties = new Dictionary<string, long>();
        private readonly IDictionary<string, float> floatProperties = new Dictionary<string, float>();

        public string Name { get; set; }
        
        public void AddProperty(string key, string value)
        {
            stringProperties[key] = value;
        }

        /// <summary>
        /// The int is widened to long, so AddProperty("n", 3) and AddProperty("n", 3L) land in the
        /// same slot.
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

        public override String ToString () {
            return String.Format("Name: {0}, StringProperties: {1}, NumberProperties: {2}, FloatProperties: {3}", 
                Name, ToFormatString(stringProperties), ToFormatString(numberProperties), ToFormatString(floatProperties));
        }

        public void Parse(Trackable t) {
            t.SetEventName(Name);
            ForEach(stringProperties.Keys, k => t.SetString(k, stringProperties[k]));
            ForEach(numberProperties.Keys, k => t.SetLong(k, numberProperties[k]));
            ForEach(floatProperties.Keys, k => t.SetFloat(k, floatProperties[k]));
        }

        /// <summary>
        /// Example: {a="x", b="y"} gives "a='x', b='y'", and an empty dictionary gives an empty
        /// string.
        /// </summary>
        private static string ToFormatString<TKey, TValue>(IDictionary<TKey, TValue> dictionary, string format = "{0}='{1}'") {
            return String.Join(", ", (from kv in dictionary select String.Format(format, kv.Key, kv.Value)).ToArray());
        }

        private static void ForEach<T>(IEnumerable<T> list, Action<T> action) {
            foreach (var item in list) {
                action.Invoke(item);
            }
        }
    }
}
