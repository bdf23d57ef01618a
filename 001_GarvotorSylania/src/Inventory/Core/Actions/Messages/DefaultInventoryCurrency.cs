/*
 * Wraps an integer amount as an InventoryCurrency message; the amount is fixed at construction.
 */
namespace Garvotor.Sylania.Inventory.Core.Actions.Messages
{
    public class DefaultInventoryCurrency : InventoryCurrency
    {
        public DefaultInventoryCurrency(int amount)
        {
            Amount = amount;
        }

        public int Amount { get; private set; }
    }
}
