/*
 * Holds the consumable unlock list; the parameterless constructor supplies an empty list, so a
 * config built without arguments can be iterated with no null check.
 */
using System.Collections.Generic;

namespace Garvotor.Sylania.AppSettings.Core.Domain
{
    /// <summary>
    /// The level at which each consumable unlocks.
    /// </summary>
    public class FeaturesConfig
    {
        public readonly List<ConsumableFeatureConfig> Consumables;

        public FeaturesConfig(List<ConsumableFeatureConfig> consumables)
        {
            Consumables = consumables;
        }

        public FeaturesConfig() : this(new List<ConsumableFeatureConfig>())
        {
        }
    }
}
