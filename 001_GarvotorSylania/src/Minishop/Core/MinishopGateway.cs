/*
 * Trades a given currency and emits an Inventory through the returned observable.
 */
using Garvotor.Sylania.Inventory.Core.Actions.Messages;
using Garvotor.Sylania.Inventory.Core.Domain;
using UniRx;

namespace Garvotor.Sylania.Minishop.Core
{
    public interface MinishopGateway
    {
        IObservable<Garvotor.Sylania.Inventory.Core.Actions.Messages.Inventory> TradeCurrency(Currency currency);
    }
}
