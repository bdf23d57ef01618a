/*
 * Drains the inventory's record of spent consumables and hands bingo only the amounts it has a
 * name for. Each inventory currency found in the map becomes its bingo counterpart, and any other
 * currency is dropped.
 */
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.Bingo.Core.Domain;
using Garvotor.Sylania.Bingo.Shared;
using Garvotor.Sylania.Inventory.Core.Domain;

namespace Garvotor.Sylania.Integration.Bingo
{
    /// <summary>
    /// The consumables spent during a bingo game, taken from the inventory's record as bingo's currencies;
    /// those bingo has no name for are left out.
    /// </summary>
    public class BingoConsumablesRepositoryAdapter : BingoConsumablesRepository
    {
        /// <summary>
        /// Five inventory currencies map to bingo ones. A currency missing here never reaches
        /// bingo, because Flush filters on this key set before mapping.
        /// </summary>
        private static readonly Dictionary<Currency, BingoCurrency> Currencies = new Dictionary<Currency, BingoCurrency>
        {
            { Currency.Crowns, BingoCurrency.crowns },
            { Currency.Gold, BingoCurrency.gold },
            { Currency.Bombs, BingoCurrency.bomb },
            { Currency.Skips, BingoCurrency.skip },
            { Currency.DoubleGuesses, BingoCurrency.double_guess }
        };

        private readonly ConsumablesRepository consumablesRepository;

        public BingoConsumablesRepositoryAdapter(ConsumablesRepository consumablesRepository)
        {
            this.consumablesRepository = consumablesRepository;
        }

        public IEnumerable<BingoCurrencyAmount> Flush()
        {
            // ToList runs the query now, so Take is called once on each Flush rather than again on
            // each enumeration of the result.
            return consumablesRepository.Take()
                .Where(consumable => Currencies.ContainsKey(consumable.Currency))
                .Select(consumable => new BingoCurrencyAmount(Currencies[consumable.Currency], consumable.Amount))
                .ToList();
        }
    }
}
