/*
 * Wraps the Unity IAP store controller to start and confirm purchases, read a product's localized
 * price and list every known product as a UnityProduct. UnityStoreListener creates instances once
 * store initialization succeeds.
 */
using UnityEngine.Purchasing;
using System.Collections.Generic;
using System.Linq;

namespace Garvotor.Sylania.Shop.Infrastructure.UnityWrappers
{
    public class UnityStoreController
    {
        private IStoreController storeController;

        protected UnityStoreController()
        {
        }

        public UnityStoreController(IStoreController storeController)
        {
            this.storeController = storeController;
        }

        public virtual void InitiatePurchase(string productId)
        {
            storeController.InitiatePurchase(productId);
        }

        public virtual void ConfirmPendingPurchase(UnityProduct product)
        {
            storeController.ConfirmPendingPurchase(product.Product);
        }

        public virtual string GetLocalizedPriceFromProductId(string productId)
        {
            // WithID looks the product up by the id it was registered under in the configuration
            // builder.
            return storeController.products.WithID(productId).metadata.localizedPriceString;
        }

        public virtual List<UnityProduct> GetProducts()
        {
            // Builds new wrappers on every call, so each result is a fresh list.
            return storeController.products.all.Select(product => new UnityProduct(product)).ToList();
        }
    }
}
