/*
 * Stores consumable amounts per currency in UnityStocksRepository. Add forwards each amount to
 * that repository. Take collects the stored Stocks and turns them into a list with one
 * ConsumableUsed per currency.
 */
using System.Collections.Generic;
using Garvotor.Sylania.Inventory.Core.Infrastructure;

namespace Garvotor.Sylania.Inventory.Core.Domain
{
    public class ConsumablesRepository
    {
        private readonly UnityStocksRepository unityStocksRepository;

        public ConsumablesRepository()
        {
        }

        public ConsumablesRepository(UnityStocksRepository unityStocksRepository)
        {
            this.unityStocksRepository = unityStocksRepository;
        }

        public virtual void Add(Currency currency, int amount)
        {
            unityStocksRepository.Add(currency, amount);
        }

        /// <summary>
        /// Whatever UnityStocksRepository.Take returns must be non-null, because GetConsumables is
        /// called on it directly.
        /// </summary>
        public virtual List<ConsumableUsed> Take()
        {
            var stocks = unityStocksRepository.Take();
            return stocks.GetConsumables();
        }
    }
}
