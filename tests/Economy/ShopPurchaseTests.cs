using System;
using System.Collections.Generic;
using Garvotor.Analytics.Data;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.Shop.Core.Actions;
using Garvotor.Sylania.Shop.Core.Domain;
using Garvotor.Sylania.Shop.Core.Shared;
using Garvotor.Sylania.Shop.Deals;
using Garvotor.Sylania.Shop.Deals.Domain;
using Garvotor.Sylania.Shop.Domain;
using Garvotor.Sylania.Shop.Infrastructure;
using Garvotor.Sylania.Shop.Infrastructure.UnityWrappers;
using Garvotor.Sylania.Shop.Services;
using Functional.Maybe;
using UniRx;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Tests.Economy
{
    // A gold pack bought through the shop as ShopServicesProvider joins it in production
    // (UnityShopService over the store wrappers, UnityBuyProduct over it): the billing stand-in
    // declines the payment, so the purchase ends failed, nothing is confirmed with the server,
    // nothing is credited and no revenue is logged.
    public class ShopPurchaseTests : IDisposable
    {
        /// <summary>
        /// Serves the single gold pack and records every confirmation call.
        /// </summary>
        private readonly InMemoryShopGateway gateway = new InMemoryShopGateway();
        private readonly AccreditationRecorder accreditations = new AccreditationRecorder();
        private readonly Loggers loggers = new Loggers();
        private readonly UnityShopService shopService;
        /// <summary>
        /// The use case under test; it calls the shop service and logs metrics through the
        /// recording loggers.
        /// </summary>
        private readonly UnityBuyProduct buyProduct;

        public ShopPurchaseTests()
        {
            // Starts from an empty frame loop and with payments declined; Dispose resets the
            // payments flag so later tests start declined too.
            FrameLoop.Reset();
            StandInStore.PaymentsAccepted = false;
            var persistence = new InMemoryPersistence();
            // Only the persisted repositories are real; the server gateway and the other
            // collaborators are null, which works as long as the purchase never trades a deal.
            var dealService = new DealService(null, new UnityTradedDealsRepository(persistence), new DealsRepository(),
                new DealIdRepository(persistence), new DummyBadgeNotifier(), null, null, null, null, null);
            shopService = new UnityShopService(new UnityPurchasingInitializer(), new UnityProductsBuilder(),
                new UnityStoreListener(), gateway, accreditations,
                new UnitySubscriptionsService(gateway, new SubscriptionsDetailsFactory()), dealService);
            buyProduct = new UnityBuyProduct(shopService, new ShopMetricsLogger(loggers, loggers));
        }

        public void Dispose()
        {
            StandInStore.PaymentsAccepted = false;
        }

        [Fact]
        public void BuyingAGoldPackEndsUnpaid()
        {
            shopService.Initialize().Subscribe();
            FrameLoop.RunFrame();
            // Exactly the gold pack is configured.
            Assert.Single(shopService.GetConfiguredProducts());

            var results = new List<BuyProductResult>();
            buyProduct.Execute("gold_pack").Subscribe(results.Add);
            FrameLoop.RunFrame();

            // Exactly one result arrives, and its status is FAIL.
            Assert.Equal(BuyProductStatus.FAIL, Assert.Single(results).GetStatus());
            Assert.Empty(gateway.Confirmations);
            Assert.Empty(accreditations.Credited);
            Assert.Empty(loggers.Revenue);
        }

        private class InMemoryShopGateway : ShopGateway
        {
            public readonly List<string> Confirmations = new List<string>();

            public UniRx.IObservable<Products> RetrieveProducts()
            {
                var goldPack = new ConsumableDetails("gold_pack", "com.game.gold", 1.99, ProductSkin.StandardProduct,
                    new List<ProductItem> { new ProductItem(Currency.Gold, 100) }, Maybe<Offer>.Nothing, true);
                // An empty deals set with id "deals" that expires a day from now.
                var deals = new Deals(new List<Deal>(), DateTime.UtcNow.AddDays(1), "deals");
                return Observable.Return(new Products(new List<ProductDetails> { goldPack }, deals));
            }

            public UniRx.IObservable<PurchasedProduct> ConfirmPurchase(string productId, string receipt)
            {
                Confirmations.Add(productId);
                // The gateway would report Confirmed, so an empty Confirmations list means the
                // call was never made, not that it failed.
                return Observable.Return(new PurchasedProduct(Garvotor.Sylania.Shop.Core.Domain.Result.Confirmed));
            }

            public UniRx.IObservable<bool> UpdateMembershipStatus(string subscriptionId, string receipt)
            {
                // Membership is always reported as false.
                return Observable.Return(false);
            }

            public UniRx.IObservable<bool> GetMembershipStatus()
            {
                return Observable.Return(false);
            }
        }

        private class AccreditationRecorder : PurchaseAccreditationInventoryGateway
        {
            public readonly List<string> Credited = new List<string>();

            public void Accredit(ProductDetails product)
            {
                // Records the id of each product credited to the player.
                Credited.Add(product.Id);
            }
        }

        private class Loggers : EventLogger, RevenueEventLogger
        {
            public readonly List<string> Revenue = new List<string>();

            public void LogEvent(string key, Properties properties = null)
            {
            }

            public void TagRevenueEvent(string productId, int quantity, double price)
            {
                // Records the id of each product whose revenue is logged; LogEvent above discards
                // all other events.
                Revenue.Add(productId);
            }
        }

        private class InMemoryPersistence : LocalPersistence
        {
            /// <summary>
            /// Values are stored as objects under their key; saving to a key again replaces the old
            /// value, whatever its type.
            /// </summary>
            private readonly Dictionary<string, object> values = new Dictionary<string, object>();

            public void Save(string key, string value) { values[key] = value; }
            public void Save(string key, int value) { values[key] = value; }
            public void Save(string key, long value) { values[key] = value; }
            public Maybe<string> GetString(string key) { return Get<string>(key); }
            public Maybe<int> GetInt(string key) { return Get<int>(key); }
            public Maybe<long> GetLong(string key) { return Get<long>(key); }
            public void Delete(string key) { values.Remove(key); }

            private Maybe<T> Get<T>(string key)
            {
                // Casts the stored value to the requested type, so reading a key saved as an int
                // with GetString throws an InvalidCastException. A missing key gives Nothing.
                return values.ContainsKey(key) ? ((T) values[key]).ToMaybe() : Maybe<T>.Nothing;
            }
        }
    }
}
