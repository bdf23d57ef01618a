/*
 * Asynchronous backend contract built on UniRx observables. It fetches the product list, confirms
 * a purchase from a product id and receipt, and reads or updates membership status.
 */
using System.Collections.Generic;
using Garvotor.Sylania.Shop.Domain;
using UniRx;

namespace Garvotor.Sylania.Shop.Services
{
    public interface ShopGateway
    {
        IObservable<List<ProductDetails>> RetrieveProducts();
        IObservable<PurchasedProduct> ConfirmPurchase(string productId, string receipt);
        IObservable<bool> UpdateMembershipStatus(string subscriptionId, string receipt);
        IObservable<bool> GetMembershipStatus();
    }
}
