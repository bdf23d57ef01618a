/*
 * Trades the deal for a product id, completing as a Unit observable.
 */
using Garvotor.Sylania.Shop.Deals.Domain;
using UniRx;

namespace Garvotor.Sylania.Shop.Deals
{
    public interface TradeDealGateway
    {
        IObservable<Unit> Trade(string productId);
    }
}
