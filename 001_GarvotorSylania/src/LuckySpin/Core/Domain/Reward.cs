/*
 * Pairs a currency with an amount as one lucky-spin reward; the protected constructor leaves both
 * at their defaults.
 */
using Garvotor.Sylania.Inventory.Core.Domain;

namespace Garvotor.Sylania.LuckySpin.Core.Domain
{
    public class Reward
    {
        public readonly Currency currency;
        public readonly int amount;

        protected Reward()
        {
        }

        public Reward(Currency currency, int amount)
        {
            this.currency = currency;
            this.amount = amount;
        }
    }
}
