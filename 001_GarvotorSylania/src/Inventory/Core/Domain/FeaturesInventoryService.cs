/*
 * Answers whether each consumable feature is available, from the features last stored in
 * InventoryService. It keeps a delegate to GetFeatures instead of a copy, so every call reads the
 * latest features set by a sync. A currency counts as enabled when those features do not report it
 * as locked.
 */
using System;
using Garvotor.Sylania.Inventory.Core.Actions.Messages;

namespace Garvotor.Sylania.Inventory.Core.Domain
{
    public class FeaturesInventoryService : FeaturesService
    {
        private readonly Func<Features> features;

        /// <summary>
        /// Leaves the delegate unset, so only overridden checks work on such an instance.
        /// </summary>
        protected FeaturesInventoryService()
        {
        }

        public FeaturesInventoryService(InventoryService inventoryService)
        {
            features = inventoryService.GetFeatures;
        }

        public virtual bool IsBombEnabled()
        {
            return IsConsumableFeatureEnabled(Currency.Bombs);
        }

        public virtual bool IsDoubleGuessEnabled()
        {
            return IsConsumableFeatureEnabled(Currency.DoubleGuesses);
        }

        public virtual bool IsSkipQuestionEnabled()
        {
            return IsConsumableFeatureEnabled(Currency.Skips);
        }

        public virtual bool IsExtraTimeEnabled()
        {
            return IsConsumableFeatureEnabled(Currency.ExtraTimes);
        }

        /// <summary>
        /// For example, IsBombEnabled returns false exactly when the current features report Bombs
        /// as locked.
        /// </summary>
        private bool IsConsumableFeatureEnabled(Currency currency)
        {
            return !features().IsLocked(currency);
        }
    }
}
