/*
 * FeaturesService that reports every power-up feature as enabled and returns both main features as
 * MainFeature(true, 0). It keeps no state and makes no outside calls.
 */
using Garvotor.Collections;

namespace Garvotor.Sylania.Inventory.Core.Domain
{
    public class DummyFeaturesInventoryService : FeaturesService
    {
        public bool IsBombEnabled()
        {
            return true;
        }

        public bool IsDoubleGuessEnabled()
        {
            return true;
        }

        public bool IsSkipQuestionEnabled()
        {
            return true;
        }

        public bool IsExtraTimeEnabled()
        {
            return true;
        }

        /// <summary>
        /// Each call builds a new MainFeature with the same arguments.
        /// </summary>
        public Actions.MainFeature MissionFeature()
        {
            return new Actions.MainFeature(true, 0);
        }

        public Actions.MainFeature StreakModeFeature()
        {
            return new Actions.MainFeature(true, 0);
        }
    }
}
