/*
 * Holds the read-only data one minishop entry needs: the currency traded, how many units a
 * purchase gives, its gold price, the player's balance when the entry was built, whether it is
 * unlocked, and an optional pass.
 */
using Garvotor.Sylania.Inventory.Core.Domain;
using Functional.Maybe;

namespace Garvotor.Sylania.Minishop.Core.Domain
{
    public class MinishopItem
    {
        public readonly Currency Currency;
        public readonly int Amount;
        public readonly int Price;
        public readonly int Balance;
        public readonly bool Unlocked;
        public readonly Maybe<ItemPass> ItemPass;

        public MinishopItem(Currency currency, int amount, int price, int balance, bool unlocked, Maybe<ItemPass> itemPass)
        {
            Currency = currency;
            Amount = amount;
            Price = price;
            Balance = balance;
            Unlocked = unlocked;
            ItemPass = itemPass;
        }
    }

    public class ItemPass
    {
        /// <summary>
        /// Time left before the pass expires, in milliseconds, copied from the inventory pass.
        /// </summary>
        public long RemainingMillisToExpire { get; private set; }
        
        public ItemPass(long remainingMillisToExpire)
        {
            RemainingMillisToExpire = remainingMillisToExpire;
        }
    }
}
