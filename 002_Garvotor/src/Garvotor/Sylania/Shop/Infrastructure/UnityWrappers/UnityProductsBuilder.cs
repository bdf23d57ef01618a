/*
 * Builds the Unity IAP configuration that lists the shop's products before purchasing starts. The
 * constructor creates the builder through the virtual Initialize. Each Add call registers one
 * product under its Id and maps the same store identifier to both Google Play and the Apple App
 * Store.
 */
using Garvotor.Sylania.Shop.Domain;
using UnityEngine.Purchasing;

namespace Garvotor.Sylania.Shop.Infrastructure.UnityWrappers
{
    public class UnityProductsBuilder
    {
        public UnityProductsBuilder()
        {
            // Initialize is virtual and called from the constructor, so an override runs before a
            // subclass's own constructor body.
            Initialize();
        }

        public ConfigurationBuilder Builder { get; private set; }

        protected virtual void Initialize()
        {
            Builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        }

        public virtual void AddConsumable(ProductDetails productDetails)
        {
            Builder.AddProduct(productDetails.Id, ProductType.Consumable, new IDs
            {
                {productDetails.StoreIdentifier, GooglePlay.Name},
                {productDetails.StoreIdentifier, AppleAppStore.Name},
            });
        }

        public virtual void AddSubscription(ProductDetails productDetails)
        {
            Builder.AddProduct(productDetails.Id, ProductType.Subscription, new IDs
            {
                {productDetails.StoreIdentifier, GooglePlay.Name},
                {productDetails.StoreIdentifier, AppleAppStore.Name},
            });
        }
    }
}
