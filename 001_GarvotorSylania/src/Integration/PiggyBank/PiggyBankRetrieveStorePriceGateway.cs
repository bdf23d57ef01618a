using Garvotor.Sylania.PiggyBank.Core.Domain.Gateway;
using Garvotor.Sylania.Shop.Core.Actions;
using UniRx;

namespace Garvotor.Sylania.Integration.PiggyBank
{
    /// <summary>
    /// The piggy bank's price is the store's localized price of its product.
    /// </summary>
    public class PiggyBankRetrieveStorePriceGateway : PiggyBankRetrievePriceGateway
    {
        private readonly RetrieveProduct retrieveProduct;

        public PiggyBankRetrieveStorePriceGateway(RetrieveProduct retrieveProduct)
        {
            this.retrieveProduct = retrieveProduct;
        }

        public IObservable<string> RetrievePrice(string productId)
        {
            return retrieveProduct.Execute(productId).Select(product => product.LocalizedPrice);
        }
    }
}
