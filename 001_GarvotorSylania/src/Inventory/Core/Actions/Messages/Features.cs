using Garvotor.Collections;
using Garvotor.Sylania.Inventory.Core.Domain;
using Functional.Maybe;

namespace Garvotor.Sylania.Inventory.Core.Actions.Messages
{
    /// <summary>
    /// The consumable features the server reports, keyed by the consumable's server name ("bomb",
    /// "skip", "double_guess", "extra_time") with its state; a consumable whose state is "locked"
    /// cannot be used. Without a features section (a null map) nothing is locked.
    /// </summary>
    public class Features
    {
        private const string Locked = "locked";

        private static readonly Map<Currency, string> ServerNames = Map.Of(
            Entry.Create(Currency.Bombs, "bomb"),
            Entry.Create(Currency.Skips, "skip"),
            Entry.Create(Currency.DoubleGuesses, "double_guess"),
            Entry.Create(Currency.ExtraTimes, "extra_time"),
            Entry.Create(Currency.Lives, "live"));

        private readonly Map<string, string> consumables;

        public Features(Map<string, string> consumables)
        {
            this.consumables = consumables;
        }

        public bool IsLocked(Currency currency)
        {
            if (consumables == null)
            {
                return false;
            }

            return ServerNames.Get(currency)
                .SelectMany(name => consumables.Get(name))
                .Select(state => state == Locked)
                .OrElse(false);
        }
    }
}
