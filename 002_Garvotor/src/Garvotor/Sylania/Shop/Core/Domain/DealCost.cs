/*
 * Immutable price of a deal: the currency the player pays and the amount of it, read back through
 * the getters.
 */
using Garvotor.Sylania.Shop.Domain;

namespace Garvotor.Sylania.Shop.Core.Domain
{
    public class DealCost
    {
        private readonly Currency currency;
        private readonly int amount;

        public DealCost(Currency currency, int amount)
        {
            this.currency = currency;
            this.amount = amount;
        }

        public Currency GetCurrency()
        {
            return currency;
        }

        public int GetAmount()
        {
            return amount;
        }
    }
}
