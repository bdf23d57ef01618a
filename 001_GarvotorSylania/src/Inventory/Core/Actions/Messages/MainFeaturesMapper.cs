/*
 * Maps each MainFeatures value to a fixed lowercase string through a static two-entry table.
 */
using Garvotor.Collections;
using Functional.Maybe;

namespace Garvotor.Sylania.Inventory.Core.Actions.Messages
{
    public static class MainFeaturesMapper
    {
        private static readonly Map<MainFeatures, string> features = Map.Of(
            Entry.Create(MainFeatures.Missions, "missions"),
            Entry.Create(MainFeatures.StreaksMode, "streaks_mode"));

        public static string MapToValue(MainFeatures feature)
        {
            // A feature missing from the table gives an empty string rather than an error.
            return features.Get(feature).OrElse(string.Empty);
        }
    }
}
