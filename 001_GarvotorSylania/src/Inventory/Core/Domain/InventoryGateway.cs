/*
 * Fetches the inventory as an observable and requests a paid lives refill from a config. The
 * refill emits Unit, so callers learn only that it finished or failed.
 */
using Garvotor.Sylania.Inventory.Core.Actions.Messages;
using UniRx;
using Garvotor.Sylania.AppSettings.Core.Domain;
namespace Garvotor.Sylania.Inventory.Core.Domain
{
    public interface InventoryGateway
    {
        IObservable<Garvotor.Sylania.Inventory.Core.Actions.Messages.Inventory> GetInventory();

        IObservable<Unit> PayToRefillLives(PayToRefillLivesConfig payToRefillLives);
    }
}
