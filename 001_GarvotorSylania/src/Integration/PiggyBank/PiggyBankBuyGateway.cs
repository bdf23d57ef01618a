using Garvotor.Sylania.PiggyBank.Core.Domain.Gateway;
using Garvotor.Sylania.Shop.Core.Actions;
using Garvotor.Sylania.Shop.Core.Domain;
using UniRx;

namespace Garvotor.Sylania.Integration.PiggyBank
{
    /// <summary>
    /// Opening the piggy bank is a shop purchase of its product.
    /// </summary>
    public class PiggyBankBuyGateway : PiggyBankOpenGateway
    {
        private readonly BuyProduct buyProduct;

        public PiggyBankBuyGateway(BuyProduct buyProduct)
        {
            this.buyProduct = buyProduct;
        }

        public IObservable<BuyProductResult> OpenPiggyBank(string productId)
        {
            return buyProduct.Execute(productId);
        }
    }
}
