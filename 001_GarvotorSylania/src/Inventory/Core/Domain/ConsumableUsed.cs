/*
 * Records one currency and amount pair, as Stocks.GetConsumables reports each stocked currency.
 */
namespace Garvotor.Sylania.Inventory.Core.Domain
{
    public class ConsumableUsed
    {
        public readonly Currency Currency;

        public ConsumableUsed(Currency currency, int amount)
        {
            this.Currency = currency;
            Amount = amount;
        }

        public readonly int Amount;
    }
}
