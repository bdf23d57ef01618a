/*
 * Translates inventory currencies to and from the string keys used in consumable requests, through
 * two lookup maps that hold the same six pairs in opposite directions. Either lookup fails with an
 * exception when the value has no entry.
 */
using System;
using Garvotor.Collections;
using Garvotor.Sylania.Inventory.Core.Domain;
using static Functional.Maybe.MaybeReturns;

namespace Garvotor.Sylania.PowerUps.Infraestructure.Request
{
    public class ConsumableMapper
    {

        private const string bomb = "bomb";
        private const string doubleGuess = "double_guess";
        private const string skipQuestion = "skip";
        private const string extraTime = "extra_time";
        private const string live = "live";
        private const string gold = "gold";
        
        /// <summary>
        /// Must mirror keyToCurrency. For example, Currency.Skips maps to "skip" here and back
        /// there, and adding a currency to only one map breaks that round trip.
        /// </summary>
        private readonly Map<Currency, string> currencyToKey = Map.Of(
            Entry.Create(Currency.Bombs, bomb),
            Entry.Create(Currency.DoubleGuesses, doubleGuess),
            Entry.Create(Currency.Skips, skipQuestion), 
            Entry.Create(Currency.ExtraTimes, extraTime),
            Entry.Create(Currency.Lives, live),
            Entry.Create(Currency.Gold, gold)
        );

        private readonly Map<string, Currency> keyToCurrency = Map.Of(
            Entry.Create(bomb, Currency.Bombs),
            Entry.Create(doubleGuess, Currency.DoubleGuesses),
            Entry.Create(skipQuestion, Currency.Skips), 
            Entry.Create(extraTime, Currency.ExtraTimes),
            Entry.Create(live, Currency.Lives),
            Entry.Create(gold, Currency.Gold)
        );

        public string MapToKey(Currency currency)
        {
            // OrElse with an exception factory throws that exception instead of returning a
            // default.
            return currencyToKey.Get(currency).OrElse(() => new Exception("Consumable not found!"));
        }

        public Currency MapToCurrency(string key)
        {
            return keyToCurrency.Get(key).OrElse(() => new Exception("Consumable key not found!"));
        }
    }
}
