/*
 * Collects a named analytics event whose string, integer and float properties are kept in separate
 * dictionaries, and copies them into a Trackable through Parse. The Conversion and Navigation
 * event classes each fill one of these with a fixed name and their own properties.
 */
using System.Collections.Generic;
using Commons.Extensions;

namespace Almenix.Core.Domain.Clans.Events
{
    public class ClanAnalyticsEvent : AnalyticsEvent
    {
        /// <summary>
        /// Keys are set with the indexer, so adding the same key twice keeps the last value.
        /// </summary>
        private readonly IDictionary<string, string> stringProperties = new Dictionary<string, string>();
        private readonly IDictionary<string, long> numberProperties = new Dictionary<string, long>();
        private readonly IDictionary<string, float> floatProperties = new Dictionary<string, float>();

        public ClanAnalyticsEvent()
        {
        }

        public string Name { get; set; }

        public void AddProperty(string key, string value)
        {
            stringProperties[key] = value;
        }

        /// <summary>
        /// Ints are widened and stored with the longs, so Parse sends them through SetLong.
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
                Name, stringProperties.ToFormatString("{0}='{1}'"), numberProperties.ToFormatString("{0}='{1}'"),
                floatProperties.ToFormatString("{0}='{1}'"));
        }

        /// <summary>
        /// The name is set first, then all string, long and float properties, in that order.
        /// </summary>
        public void Parse(Trackable t)
        {
            t.SetEventName(Name);
            stringProperties.Keys.ForEach(k => t.SetString(k, stringProperties[k]));
            numberProperties.Keys.ForEach(k => t.SetLong(k, numberProperties[k]));
            floatProperties.Keys.ForEach(k => t.SetFloat(k, floatProperties[k]));
        }
    }
}
