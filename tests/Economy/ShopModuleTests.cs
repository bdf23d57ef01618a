using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Garvotor.Collections;
using Garvotor.Sylania.Authentication.Core.Infrastructure;
using Garvotor.Sylania.Integration.Shop;
using Garvotor.Sylania.Inventory.Core.Actions;
using Garvotor.Sylania.Inventory.Core.Actions.Messages;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.Loader.Infraestructure;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Shared.Core.Service;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.Shared.Presentation;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using Garvotor.Sylania.Shared.UnityDelivery;
using Garvotor.Sylania.Shop;
using Garvotor.Sylania.Shop.Infrastructure.Provider;
using Garvotor.Sylania.Shop.UnityDelivery;
using Garvotor.Sylania.Shop.Infrastructure;
using Garvotor.Translation;
using Tests.Accounts;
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
    /// The shop as Context joins it (InitShopModule; the products loaded once the player is logged in), with the
    /// billing stand-in leaving every purchase unpaid.
    /// </summary>
    public class ShopModuleTests : IDisposable
    {
        /// <summary>
        /// The products response: one consumable pack at 2.99, one monthly VIP subscription, and a
        /// day-long deals set with no items. Both products are purchasable and have no items.
        /// </summary>
        private const string Products = "{\"consumables\":[{\"id\":\"head_start_pack\",\"skin\":\"promo_bundle\"," +
            "\"product_store_id\":\"head_start_pack\",\"reference_price\":2.99,\"purchasable\":true,\"name\":\"Head start\"," +
            "\"items\":[]}],\"subscriptions\":[{\"id\":\"vip_month\",\"skin\":\"vip_subscription\",\"product_store_id\":\"vip_month\"," +
            "\"reference_price\":4.99,\"purchasable\":true,\"free_trial_available\":false,\"duration\":{\"time_unit\":\"month\",\"amount\":1}," +
            "\"items\":[]}],\"deals\":{\"id\":\"d\",\"remaining_seconds\":86400,\"items\":[]}}";

        /// <summary>
        /// A fresh preferences folder for each test instance, so saved preferences do not carry
        /// over between tests.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// As a field initializer this runs before the constructor body and before StartShop, so
        /// the snapshot holds the registry from before the module registers anything.
        /// </summary>
        private readonly RegistrySnapshot registry = new RegistrySnapshot();
        private readonly List<string> requests = new List<string>();
        private readonly InventoryService inventory = new InventoryService(new SystemClock());
        /// <summary>
        /// Assigned in the constructor because its handler writes to the requests field.
        /// </summary>
        private readonly LocalApi api;

        public ShopModuleTests()
        {
            // Points PlayerPrefs at this instance's folder before anything in the shop reads or
            // writes preferences.
            Environment.SetEnvironmentVariable(PlayerPrefs.FolderVariable, folder);
            FrameLoop.Reset();
            // Every store purchase in these tests is left unpaid.
            StandInStore.PaymentsAccepted = false;
            // The handler answers /products with the product list and /subscriptions with "not
            // subscribed". Any other path gets an invalid-receipt result, all with status 200.
            api = new LocalApi((method, path, body) =>
            {
                // Each request is added under a lock on the list.
                lock (requests)
                {
                    requests.Add(method + " " + path);
                }
                return path.EndsWith("/products") ? System.Tuple.Create(200, Products)
                    : path.EndsWith("/subscriptions") ? System.Tuple.Create(200, "{\"is_subscribed\":false}")
                    : System.Tuple.Create(200, "{\"result\":\"invalid_receipt\"}");
            });
        }

        /// <summary>
        /// The starter pack promo (ShopPresenterProvider.ProvidePromoOfferModule behind the home screen's
        /// UnityPromoOfferTrigger): the popup offers the pack at its price; an unpaid purchase sends the server nothing.
        /// </summary>
        [Fact]
        public void TheStarterPackIsOfferedAtItsPriceAndAnUnpaidPurchaseSendsNothing()
        {
            // Gold starts at 100 here, which is the amount checked at the end.
            var canvas = StartShop();

            var home = new GameObject("HomeScreen");
            home.transform.SetParent(canvas);
            // The trigger on a screen named HomeScreen is what brings up the promo popup; two
            // frames let it appear.
            home.AddComponent<UnityPromoOfferTrigger>();
            FrameLoop.RunFrames(2);

            // The popup is searched among inactive children as well, so Single fails if it was
            // never created at all, and the next line checks that it is shown.
            var popup = canvas.GetComponentsInChildren<UnityPackPromoPopup>(true).Single();
            Assert.True(popup.gameObject.activeSelf);
            // Formatted with the current culture, the same way the price is compared here, so the
            // check does not depend on the decimal separator.
            Assert.Equal(2.99.ToString(), popup.purchaseButton.currentPrice.text);

            popup.purchaseButton.button.onClick.Invoke();
            // A few frames, then running until settled, give the declined store purchase time to
            // finish before the checks.
            FrameLoop.RunFrames(3);
            FrameLoop.RunUntilSettled(TimeSpan.FromSeconds(10));

            Assert.DoesNotContain(requests, request => request.StartsWith("POST") && request.EndsWith("/purchases"));
            // The gold is still the 100 that StartShop set, so nothing was credited.
            Assert.Equal(100, inventory.Get(Currency.Gold));
        }

        /// <summary>
        /// The VIP subscription in the shop screen (ShopNavigator.OnEnter, the shop widget's presenter): offered while
        /// the player is no member; an unpaid subscription sends the server no receipt and leaves the player no member.
        /// </summary>
        [Fact]
        public void TheVipSubscriptionIsOfferedAndAnUnpaidOneMakesNoMember()
        {
            var canvas = StartShop();

            // The navigator comes from the registry that ShopModule filled, so this works only
            // after StartShop.
            ShopConfigurationProvider.ProvideShopNavigator().OnEnter();
            FrameLoop.RunFrames(3);

            // Exactly one option is offered, matching the single subscription in the products
            // response.
            var vip = Offered(canvas).Single();
            vip.transform.Find("purchaseButton").GetComponent<Button>().onClick.Invoke();
            FrameLoop.RunFrames(3);
            FrameLoop.RunUntilSettled(TimeSpan.FromSeconds(10));

            Assert.DoesNotContain(requests, request => request.StartsWith("POST") && request.EndsWith("/subscriptions"));
            // The checker also comes from the registry and reads the membership status after the
            // declined purchase.
            Assert.False(ShopSubscriptionsServiceProvider.ProvideVipSubscriptionsChecker().Check());
            // The option is still listed once, because the player did not become a member.
            Assert.Single(Offered(canvas));
        }

        /// <summary>The subscription options the shop widget lists (beside the blank templates its prefab fields hold).</summary>
        private static IEnumerable<ShopSubscriptionItem> Offered(Transform canvas)
        {
            // Only items whose parent is named optionsContainer are counted; the templates held in
            // the widget's prefab fields have other parents.
            return canvas.GetComponentsInChildren<ShopSubscriptionItem>().Where(item => item.transform.parent.name == "optionsContainer");
        }

        private Transform StartShop()
        {
            // The Canvas component is added with the object, so the navigator and the spinner
            // views have a canvas to live under.
            var canvas = new GameObject("Canvas", typeof(Canvas)).transform;
            // The two spinner views are loaded from Resources by name and instantiated under the
            // canvas; the navigator's module loader uses the foreground one.
            var foreground = UnityEngine.Object.Instantiate(Resources.Load<ForegroundSpinnerLoaderView>("ForegroundSpinnerLoaderView"), canvas);
            var background = UnityEngine.Object.Instantiate(Resources.Load<BackgroundSpinnerLoaderView>("SpinnerLoaderView"), canvas);
            var navigator = new Navigator(new ModuleLoader(foreground), canvas, new PrefabsMapper());
            // An empty hideable context, so the navigator has nothing to hide when it shows
            // screens.
            navigator.HideableContext = new ConstructionHideableContext(new List<Hideable>());
            // Set before the module is built, so any check of the player's currency sees 100 gold.
            inventory.Set(Currency.Gold, new DefaultInventoryCurrency(100));
            var metrics = new Metrics("key", new LoggedPlayer(7, "ana"));
            var addCurrency = new AddCurrency(inventory, metrics);
            // Constructing the module registers its parts in the shared registry, which the later
            // provider calls read and which Dispose restores. Subscriptions are stubbed, and
            // ShopOn switches the pack promo and VIP on and daily deals off.
            new ShopModule(metrics, metrics, api, new UnityHttpGateway(new UnitySessionStore()), new Subject<Exception>(),
                new PurchaseAccreditationInventoryModuleGateway(addCurrency), new ShopInventoryCheckerGateway(inventory),
                background, foreground, new KeyTranslator(), new ShopFeatureCheckerGateway(new ShopOn(), null),
                new DealsAddCurrencyGateway(addCurrency), new ShopShouldUseStubbedSubscriptions(), new Tests.Events.MemoryStorage(),
                navigator, new SystemClock(), new TradeDurableDealInventoryModuleGateway(inventory, new SubstractCurrency(inventory, null, metrics)),
                new HasEnoughCurrencyInInventoryModuleGateway(new HasEnoughCurrency(inventory)),
                new IsFeatureEnabledModuleGateway(new FeaturesInventoryService(inventory)));
            // Initialization fetches the products through the local API.
            ShopServicesProvider.ProvideShopService().Initialize().Subscribe();
            // Waits up to ten seconds for the request and the store set-up to finish, then runs
            // one more frame so results posted during settling are handled.
            FrameLoop.RunUntilSettled(TimeSpan.FromSeconds(10));
            FrameLoop.RunFrame();
            return canvas;
        }

        public void Dispose()
        {
            // The registry is restored first, so later tests do not find this test's shop parts in
            // it.
            registry.Dispose();
            api.Dispose();
            StandInStore.PaymentsAccepted = false;
            FrameLoop.Reset();
            // Clears the folder override before deleting the folder; the folder exists only if
            // something was saved, hence the check.
            Environment.SetEnvironmentVariable(PlayerPrefs.FolderVariable, null);
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// Switches the pack promo popup and VIP subscriptions on and daily deals off.
        /// </summary>
        private sealed class ShopOn : FeatureChecker
        {
            public override bool IsPackPromoPopupEnabled() => true;
            public override bool AreDailyDealsEnabled() => false;
            public override bool AreVipSubscriptionsEnabled() => true;
        }

        /// <summary>
        /// Returns every key unchanged, so shown texts are the keys themselves.
        /// </summary>
        private sealed class KeyTranslator : Translator
        {
            public event Action<string> OnKeyNotFound = key => { };
            public string Translate(string key) { return key; }
            public string TranslateByPosition(string key, params object[] replacements) { return key; }
            public string TranslateByName(string key, Map<string, object> replacements) { return key; }
            public string TranslateByName(string key, MixedParams mixedParams) { return key; }
            public string TranslateSingularOrPlural(string key, int value) { return key; }
        }
    }
}
