/*
 * Read-only view over a power-up-to-count map that reports zero stock for any power-up missing
 * from the map.
 */
using Garvotor.Collections;
using Garvotor.Sylania.Shared.Core;
using Functional.Maybe;

namespace Garvotor.Sylania.Inventory.Core.Actions.Messages
{
    public class PowerUpsStock
    {
        private readonly Map<PowerUp, int> stock;

        public PowerUpsStock(Map<PowerUp, int> stock)
        {
            this.stock = stock;
        }

        public int GetStock(PowerUp powerUp)
        {
            return stock.Get(powerUp).OrElse(0);
        }
    }
}
