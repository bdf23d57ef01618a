/*
 * Credits a purchased product's contents to the inventory.
 */
using Garvotor.Sylania.Shop.Domain;

namespace Garvotor.Sylania.Shop.Core.Shared
{
    public interface PurchaseAccreditationInventoryGateway
    {
        void Accredit(ProductDetails product);
    }
}
