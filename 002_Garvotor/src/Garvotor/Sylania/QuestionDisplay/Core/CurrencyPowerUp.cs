/*
 * Immutable snapshot of a power-up's stock count and its locked and infinite flags.
 */
namespace Garvotor.Sylania.Shared.Core
{
    public class CurrencyPowerUp
    {
        public CurrencyPowerUp(int stock, bool locked, bool infinite)
        {
            Stock = stock;
            Locked = locked;
            Infinite = infinite;
        }

        public int Stock { get; private set; }
        public bool Locked { get; private set; }
        public bool Infinite { get; private set; }


        /// <summary>
        /// Looks only at Stock, so a stock of 0 gives false whatever Locked or Infinite hold.
        /// </summary>
        public bool HasStock()
        {
            return Stock > 0;
        }
    }
}
