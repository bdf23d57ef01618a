/*
 * Builds the fallback remote-config values: string keys, each with a dev and a prod string. Get
 * creates a new builder and dictionary on every call. With uses Dictionary.Add, so a repeated key
 * throws ArgumentException.
 */
using System.Collections.Generic;

namespace Garvotor.Sylania.Shared.Core.Factories
{
    public static class FeatureConfigDefaults
    {
        public static Dictionary<string, ConfigValue> Get()
        {
            return new FeatureConfigDefaultsBuilder()
                .With("duel_battle_polling_in_seconds", "15", "15")
                .With("duel_battle_ads_on_chances", "1,2,3,4,5,6,7,8,9,10", "1,2,3,4,5,6,7,8,9,10")
                .Build();
        }
    }

    public class FeatureConfigDefaultsBuilder
    {
        private readonly Dictionary<string, ConfigValue> values = new Dictionary<string, ConfigValue>();

        public FeatureConfigDefaultsBuilder With(string key, string dev, string prod)
        {
            values.Add(key, new ConfigValue(dev, prod));
            return this;
        }

        public Dictionary<string, ConfigValue> Build()
        {
            // Returns the builder's own dictionary, so a With call after Build would change it.
            return values;
        }
    }

    public struct ConfigValue
    {
        public readonly string Dev;
        public readonly string Prod;

        public ConfigValue(string dev, string prod)
        {
            Dev = dev;
            Prod = prod;
        }
    }
}
