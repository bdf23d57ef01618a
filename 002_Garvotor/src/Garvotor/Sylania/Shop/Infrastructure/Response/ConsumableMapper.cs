/*
 * Translates between Currency values and the string keys used in shop responses, in both
 * directions. Two fixed lookup tables are built from the same six key constants. Either lookup
 * throws when the input has no entry.
 */
using System;
using Garvotor.Collections;
using Garvotor.Sylania.Shop.Domain;
using Functional.Maybe;

namespace Garvotor.Sylania.Shop.Infrastructure.Response
{
    public class ConsumableMapper
    {
        private readonly Map<Currency, string> currencyToKey = Map.Of(
            Entry.Create(Currency.Bombs, bomb),
            Entry.Create(Currency.DoubleGuesses, doubleGuess),
            Entry.Create(Currency.Skips, skipQuestion),
            Entry.Create(Currency.ExtraTimes, extraTime),
            Entry.Create(Currency.Lives, live),
            Entry.Create(Currency.Gold, gold)
        );

        /// <summary>
        /// Reverse of currencyToKey. The two tables must stay mirror images: a currency added to
        /// one without the matching entry in the other maps one way but throws on the way back.
        /// </summary>
        private readonly Map<string, Currency> keyToCurrency = Map.Of(
            Entry.Create(bomb, Currency.Bombs),
            Entry.Create(doubleGuess, Currency.DoubleGuesses),
            Entry.Create(skipQuestion, Currency.Skips),
            Entry.Create(extraTime, Currency.ExtraTimes),
            Entry.Create(live, Currency.Lives),
            Entry.Create(gold, Currency.Gold)
        );

        /// <summary>
        /// These are compile-time constants, so the field initializers above can use them even
        /// though they are declared further down.
        /// </summary>
        private const string bomb           = "bomb";
        private const string doubleGuess    = "double_guess";
        private const string skipQuestion   = "skip";
        private const string extraTime      = "extra_time";
        private const string live           = "live";
        private const string gold           = "gold";

        public string MapToKey(Currency currency)
        {
            // A currency with no entry, such as an enum value added without a key here, ends in
            // the "Consumable not found!" exception instead of a default key.
            return currencyToKey.Get(currency)
                .OrElse(() => new Exception("Consumable not found!"));
        }

        /// <summary>
        /// Used for deal reward types and product item keys. An unrecognised key from the server
        /// throws here, which stops the whole mapping that called it.
        /// </summary>
        public Currency MapToCurrency(string key)
        {
            return keyToCurrency.Get(key)
                .OrElse(() => new Exception("Consumable key not found!"));
        }
    }
}
