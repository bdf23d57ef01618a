using System;
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.Shop.Infrastructure.UnityWrappers;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Tests.SDKs
{
    // The shop's purchase path down to the billing stand-in: the store listener and controller
    // wrappers the shop service drives, initialised the way UnityPurchasingInitializer does it.
    public class PurchaseTests : IDisposable
    {
        private readonly UnityStoreListener listener = new UnityStoreListener();
        private readonly List<string> failures = new List<string>();
        private readonly List<UnityProduct> processed = new List<UnityProduct>();
        private UnityStoreController controller;

        public PurchaseTests()
        {
            FrameLoop.Reset();
            // Reset before initialising so a value left by an earlier test cannot change this one.
            StandInStore.PaymentsAccepted = false;
            listener.OnInitializedEvent += (storeController, extensions) => controller = storeController;
            listener.OnInitializeFailedEvent += reason => failures.Add("init:" + reason);
            listener.OnPurchaseFailedEvent += (product, reason) => failures.Add(product.GetId() + ":" + reason);
            listener.OnProcessPurchase += purchase =>
            {
                processed.Add(purchase.GetPurchasedProduct());
                // Pending leaves the purchase unconfirmed; the listener only records the product.
                return PurchaseProcessingResult.Pending;
            };
            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance())
                .AddProduct("gems_100", ProductType.Consumable, new IDs { { "com.game.gems100", GooglePlay.Name } })
                .AddProduct("vip_month", ProductType.Subscription, new IDs { { "com.game.vip", GooglePlay.Name } });
            UnityPurchasing.Initialize(listener, builder);
            // One frame lets initialisation finish and OnInitializedEvent set controller. Without
            // it, controller is still null when the tests call it.
            FrameLoop.RunFrame();
        }

        public void Dispose()
        {
            StandInStore.PaymentsAccepted = false;
        }

        [Fact]
        public void PurchasesEndDeclinedAndTheSubscriptionStaysUnpaid()
        {
            controller.InitiatePurchase("gems_100");
            controller.InitiatePurchase("vip_month");
            // Failures do not arrive inside InitiatePurchase; they arrive only after a frame runs.
            Assert.Empty(failures);
            FrameLoop.RunFrame();

            Assert.Equal(new[] { "gems_100:PaymentDeclined", "vip_month:PaymentDeclined" }, failures);
            Assert.Empty(processed);
            var vip = controller.GetProducts().Single(product => product.IsSubscription());
            // A declined subscription has no receipt, so UnitySubscriptionDetails reports it as
            // not subscribed.
            Assert.Null(vip.GetReceipt());
            Assert.False(new UnitySubscriptionDetails(vip).IsSubscribed());
        }

        [Fact]
        public void OnlyATestsSwitchLetsAPaymentReachProcessPurchase()
        {
            StandInStore.PaymentsAccepted = true;

            controller.InitiatePurchase("vip_month");
            FrameLoop.RunFrame();

            Assert.Empty(failures);
            var vip = processed.Single();
            Assert.Equal("vip_month", vip.GetId());
            // The receipt carries the store id mapped to vip_month in the constructor.
            Assert.Contains("com.game.vip", vip.GetReceipt());
            Assert.True(new UnitySubscriptionDetails(vip).IsSubscribed());
        }
    }
}
