/*
 * Fetches the price of a product id as a string, asynchronously.
 */
using UniRx;

namespace Garvotor.Sylania.PiggyBank.Core.Domain.Gateway
{
    public interface PiggyBankRetrievePriceGateway
    {
        IObservable<string> RetrievePrice(string productId);
    }
}
