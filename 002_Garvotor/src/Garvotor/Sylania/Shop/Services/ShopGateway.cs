/*
 * Remote shop API: retrieves the product catalogue, confirms a purchase with its receipt, and
 * updates or reads membership status as a boolean, all as observables.
 */
using Garvotor.Sylania.Shop.Core.Domain;
using Garvotor.Sylania.Shop.Domain;
using UniRx;

namespace Garvotor.Sylania.Shop.Services
{
    public interface ShopGateway
    {
        IObservable<Products> RetrieveProducts();
        IObservable<PurchasedProduct> ConfirmPurchase(string productId, string receipt);
        IObservable<bool> UpdateMembershipStatus(string subscriptionId, string receipt);
        IObservable<bool> GetMembershipStatus();
    }
}
