/*
 * Opens the piggy bank as a purchase of a product id, emitting the shop's BuyProductResult.
 */
using Garvotor.Sylania.Shop.Core.Domain;
using UniRx;

namespace Garvotor.Sylania.PiggyBank.Core.Domain.Gateway
{
    public interface PiggyBankOpenGateway
    {
        IObservable<BuyProductResult> OpenPiggyBank(string productId);
    }
}
