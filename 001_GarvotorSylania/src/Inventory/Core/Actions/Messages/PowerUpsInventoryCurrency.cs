/*
 * Wraps an integer amount as an InventoryCurrency type separate from the default currency; the
 * amount is fixed at construction.
 */
namespace Garvotor.Sylania.Inventory.Core.Actions.Messages
{
    public class PowerUpsInventoryCurrency : InventoryCurrency
    {
        public PowerUpsInventoryCurrency(int amount)
        {
            Amount = amount;
        }

        public int Amount { get; private set; }
    }
}
