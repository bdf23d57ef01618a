/*
 * Pairs a currency with an integer amount. Both are fixed at construction, and no range is
 * enforced.
 */
namespace Garvotor.Sylania.Events.Core.Domain
{
    public class CurrencyAmount
    {
        public CurrencyAmount(Currency currency, int amount)
        {
            Currency = currency;
            Amount = amount;
        }

        public Currency Currency { get; private set; }
        public int Amount { get; private set; }
    }
}
