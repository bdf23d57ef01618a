/*
 * Builds the piggy bank module with a real navigator, a Unity shop service and an HTTP gateway
 * aimed at a local server, then drives it by clicking buttons and stepping frames. The server's
 * JSON fills the jar screen, and the shop gateway supplies the jar product. Payments are switched
 * off, so the final buy must leave gold and confirmations untouched. Prefs, the store payment
 * flag, the frame loop, the registry snapshot and the local server are all reset in the
 * constructor or in Dispose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Garvotor.Sylania.Authentication.Core.Infrastructure;
using Garvotor.Sylania.Integration.PiggyBank;
using Garvotor.Sylania.Inventory.Core.Actions;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.Inventory.Core.Actions.Messages;
using Garvotor.Sylania.Loader.Infraestructure;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.PiggyBank;
using Garvotor.Sylania.PiggyBank.UnityDelivery;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.Shared.Presentation;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using Garvotor.Sylania.Shared.UnityDelivery;
using Garvotor.Sylania.Shop.Core.Actions;
using Garvotor.Sylania.Shop.Core.Domain;
using Garvotor.Sylania.Shop.Core.Shared;
using Garvotor.Sylania.Shop.Deals;
using Garvotor.Sylania.Shop.Domain;
using Garvotor.Sylania.Shop.Infrastructure;
using Garvotor.Sylania.Shop.Infrastructure.UnityWrappers;
using Garvotor.Sylania.Shop.Services;
using Functional.Maybe;
using Tests.Accounts;
using Tests.Shell;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;
using Currency = Garvotor.Sylania.Inventory.Core.Domain.Currency;

namespace Tests.Economy
{
    /// <summary>
    /// The piggy bank as Context joins it (InitPiggyBankModule): the home screen's jar button opens the jar screen
    /// through the navigator, which shows what the server holds for the player and the price the store lists; opening the
    /// jar buys its product through the shop, which the billing stand-in leaves unpaid, so no gold is added.
    /// </summary>
    public class PiggyBankTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N"));
        private readonly RegistrySnapshot registry = new RegistrySnapshot();
        /// <summary>
        /// Serves the canned piggy-bank reply and records every request it receives.
        /// </summary>
        private readonly LocalHttpServer server = new LocalHttpServer();

        public PiggyBankTests()
        {
            Environment.SetEnvironmentVariable(PlayerPrefs.FolderVariable, folder);
            FrameLoop.Reset();
            // Purchases are left unpaid, so buying never reaches confirmation.
            StandInStore.PaymentsAccepted = false;
        }

        [Fact]
        public void TheJarScreenShowsTheServersJarAndAnUnpaidOpeningAddsNoGold()
        {
            // The server holds 300 gold of a 1000 capacity; its product_id matches the id the shop
            // gateway lists.
            server.Reply(200, "{\"gold_reward\":300,\"gold_capacity\":1000,\"percentage\":30,\"milestone\":1,\"product_id\":\"piggy_bank\"}");
            var canvas = new GameObject("Canvas", typeof(Canvas)).transform;
            var navigator = new Navigator(new ModuleLoader(UnityEngine.Object.Instantiate(
                Resources.Load<ForegroundSpinnerLoaderView>("ForegroundSpinnerLoaderView"), canvas)), canvas, new PrefabsMapper());
            // An empty hideable list gives the navigator nothing to hide when the jar screen
            // opens.
            navigator.HideableContext = new ConstructionHideableContext(new List<Hideable>());
            var home = new GameObject("HomeScreen");
            home.transform.SetParent(canvas);
            // Home stays inactive while the module is built and is activated just before Show.
            home.SetActive(false);
            var button = UnityEngine.Object.Instantiate(Resources.Load<UnityPiggyBankButtonWidget>("PiggyBankButton"), home.transform);
            var inventory = new InventoryService(new SystemClock());
            // The 120 gold must still be there after the unpaid buy.
            inventory.Set(Currency.Gold, new DefaultInventoryCurrency(120));
            var metrics = new Metrics("key", new LoggedPlayer(7, "ana"));
            var shop = new ShopGatewayInMemory();
            var persistence = new Tests.Events.MemoryStorage();
            var shopService = new UnityShopService(new UnityPurchasingInitializer(), new UnityProductsBuilder(),
                new UnityStoreListener(), shop, new NoAccreditation(), new UnitySubscriptionsService(shop, new SubscriptionsDetailsFactory()),
                new DealService(null, new UnityTradedDealsRepository(persistence), new DealsRepository(),
                    new DealIdRepository(persistence), new DummyBadgeNotifier(), null, null, null, null, null));
            // The shop is initialised and given one frame before the module asks it for the jar's
            // price.
            shopService.Initialize().Subscribe();
            FrameLoop.RunFrame();
            // The base URL ends in /users/7, so the jar request goes to /users/7/piggy-bank.
            var module = new PiggyBankModule(metrics, new Tests.Shell.FixedUrlResolver(server.BaseUrl + "/users/7"),
                new UnityHttpGateway(new UnitySessionStore()), navigator, new Subject<Exception>(), button,
                new PiggyBankApplicationNavigator(navigator), new PiggyBankRetrieveStorePriceGateway(new RetrieveProduct(shopService)),
                new PiggyBankBuyGateway(new UnityBuyProduct(shopService, new ShopMetricsLogger(metrics, metrics))),
                new PiggyBankGetGoldGateway(new GetCurrency(inventory)), new PiggyBankAddGoldGateway(new AddCurrency(inventory, metrics)),
                () => true);
            home.SetActive(true);
            module.Show();

            // Passing true lets the search also find a Button on an inactive child.
            button.GetComponentInChildren<Button>(true).onClick.Invoke();
            // Runs frames until the loop settles, with 10 seconds as the limit.
            FrameLoop.RunUntilSettled(TimeSpan.FromSeconds(10));

            var screen = canvas.Find("PiggyBankScreen(Clone)");
            Assert.Equal("GET /users/7/piggy-bank", server.Requests[0].Method + " " + server.Requests[0].Path);
            Assert.Equal("300", Text(screen, "goldRewardText"));
            Assert.Equal("1000", Text(screen, "goldCapacityText"));
            // The jar screen reads this balance from the inventory, not from the server reply.
            Assert.Equal("120", Text(screen, "inventoryGoldText"));
            Assert.True(screen.Find("piggyIcons1").gameObject.activeSelf);
            // The price loads once the jar's intro animation has played.
            FrameLoop.RunFrames(60);
            // The price comes from the store listing, not from the 4.99 in the shop gateway's
            // product details.
            Assert.Equal("2.99 USD", Text(screen, "priceText"));

            screen.Find("buyButton").GetComponent<Button>().onClick.Invoke();
            FrameLoop.RunUntilSettled(TimeSpan.FromSeconds(10));

            Assert.Equal(120, inventory.Get(Currency.Gold));
            // No confirmation reached the shop gateway, matching the unchanged gold.
            Assert.Empty(shop.Confirmations);
        }

        private static string Text(Transform screen, string path)
        {
            return screen.Find(path).GetComponent<TextMeshProUGUI>().text;
        }

        public void Dispose()
        {
            // The registry snapshot is disposed first, then the payment flag, server, frame loop
            // and prefs folder are reset.
            registry.Dispose();
            StandInStore.PaymentsAccepted = false;
            server.Dispose();
            FrameLoop.Reset();
            Environment.SetEnvironmentVariable(PlayerPrefs.FolderVariable, null);
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }
        }

        private sealed class ShopGatewayInMemory : ShopGateway
        {
            public readonly List<string> Confirmations = new List<string>();

            public UniRx.IObservable<Products> RetrieveProducts()
            {
                var jar = new ConsumableDetails("piggy_bank", "piggy_bank", 4.99, ProductSkin.StandardProduct,
                    new List<ProductItem>(), Maybe<Offer>.Nothing, true);
                // The products hold only the jar and an empty deal list that expires a day ahead.
                return Observable.Return(new Products(new List<ProductDetails> { jar },
                    new Garvotor.Sylania.Shop.Deals.Deals(new List<Garvotor.Sylania.Shop.Deals.Domain.Deal>(), DateTime.UtcNow.AddDays(1), "d")));
            }

            public UniRx.IObservable<PurchasedProduct> ConfirmPurchase(string productId, string receipt)
            {
                Confirmations.Add(productId);
                // The test asserts that this is never reached, because payments are switched off.
                return Observable.Return(new PurchasedProduct(Garvotor.Sylania.Shop.Core.Domain.Result.Confirmed));
            }

            public UniRx.IObservable<bool> UpdateMembershipStatus(string subscriptionId, string receipt) => Observable.Return(false);

            public UniRx.IObservable<bool> GetMembershipStatus() => Observable.Return(false);
        }

        private sealed class NoAccreditation : PurchaseAccreditationInventoryGateway
        {
            /// <summary>
            /// Accrediting does nothing, so a purchase could not change the inventory this way.
            /// </summary>
            public void Accredit(ProductDetails product)
            {
            }
        }
    }
}
