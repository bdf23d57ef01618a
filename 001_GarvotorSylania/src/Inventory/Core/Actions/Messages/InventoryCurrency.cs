/*
 * Exposes a read-only integer Amount for an inventory currency message.
 */
namespace Garvotor.Sylania.Inventory.Core.Actions.Messages
{
    public interface InventoryCurrency
    {
        int Amount { get; }
    }
}
