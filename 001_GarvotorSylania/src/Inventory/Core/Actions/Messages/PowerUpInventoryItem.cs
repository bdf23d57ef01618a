/*
 * Holds a power-up item amount, fixed at construction; omitting the argument gives 0.
 */
namespace Garvotor.Sylania.Inventory.Core.Actions.Messages
{
    public class PowerUpInventoryItem
    {
        public PowerUpInventoryItem(int amount = 0)
        {
            Amount = amount;
        }

        public int Amount { get; private set; }
    }
}
