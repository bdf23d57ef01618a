/*
 * Holds the amount of a shop currency power-up and whether it is infinite, which defaults to
 * false.
 */
using Garvotor.Sylania.Shop.Domain;

namespace Garvotor.Sylania.Shop.Core.Shared
{
    public class ShopCurrencyPowerUp
    {
        protected ShopCurrencyPowerUp() {}

        public readonly int Amount;
        public readonly bool Infinite;

        public ShopCurrencyPowerUp(int amount, bool infinite = false)
        {
            Amount = amount;
            Infinite = infinite;
        }
    }
}
