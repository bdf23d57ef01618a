/*
 * Fetches an available promo as an observable of ConsumableDetails.
 */
using Garvotor.Sylania.Shop.Domain;
using UniRx;

namespace Garvotor.Sylania.Shop.Promo.Domain.Action
{
    public interface FetchAvailablePromo
    {
        IObservable<ConsumableDetails> Execute();
    }
}
