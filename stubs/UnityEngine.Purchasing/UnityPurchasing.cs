// Stands in for Unity IAP's UnityPurchasing and the store behind it (UnityEngine.Purchasing). No store
// can take payment on this machine: the store starts with the products the builder holds, priced as
// its product list (StoreProducts.txt) says, and every purchase fails as declined. Only a test may
// switch payments on (StandInStore).
// Answers come on the next frame of the engine stand-in, as a store's answers come later.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new StandInStoreController(listener, builder.Products);
            FrameLoop.Post(() => listener.OnInitialized(store, store));
        }
    }

    /// <summary>
    /// Not in Unity IAP: the switch of the stand-in store. Payments are declined unless a test sets
    /// PaymentsAccepted; the game never sets it.
    /// </summary>
    public static class StandInStore
    {
        public const string Name = "StandInStore";

        public static bool PaymentsAccepted { get; set; }

        /// <summary>
        /// The price text the store gives each product of its product list beside this file (StoreProducts.txt: store id,
        /// price, currency a line), e.g. "0.99 USD", by store id; a product it does not list has none.
        /// </summary>
        internal static Dictionary<string, string> Prices()
        {
            var prices = new Dictionary<string, string>();
            foreach (var line in Resources.StubsFileLines("UnityEngine.Purchasing", "StoreProducts.txt"))
            {
                var words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 3 && !prices.ContainsKey(words[0]))
                {
                    prices[words[0]] = decimal.Parse(words[1], CultureInfo.InvariantCulture).ToString("0.00", CultureInfo.InvariantCulture) + " " + words[2];
                }
            }
            return prices;
        }
    }

    internal class StandInStoreController : IStoreController, IExtensionProvider
    {
        private readonly IStoreListener listener;
        private readonly ProductCollection collection;
        private readonly List<Product> pending = new List<Product>();

        internal StandInStoreController(IStoreListener listener, IEnumerable<ProductDefinition> definitions)
        {
            this.listener = listener;
            var prices = StandInStore.Prices();
            string price;
            collection = new ProductCollection(definitions.Select(definition => new Product(definition,
                new ProductMetadata(prices.TryGetValue(definition.storeSpecificId, out price) ? price : string.Empty))));
        }

        public ProductCollection products
        {
            get { return collection; }
        }

        public void InitiatePurchase(string productId)
        {
            var product = collection.WithID(productId);
            if (product == null)
            {
                var unknown = new Product(new ProductDefinition(productId, productId, ProductType.Consumable), new ProductMetadata(string.Empty));
                FrameLoop.Post(() => listener.OnPurchaseFailed(unknown, PurchaseFailureReason.ProductUnavailable));
                return;
            }
            if (!StandInStore.PaymentsAccepted)
            {
                FrameLoop.Post(() => listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined));
                return;
            }
            product.receipt = Receipt(product);
            FrameLoop.Post(() => Deliver(product));
        }

        /// <summary>Ends a purchase the game answered Pending: the store stops holding it.</summary>
        public void ConfirmPendingPurchase(Product product)
        {
            pending.Remove(product);
        }

        private void Deliver(Product product)
        {
            if (listener.ProcessPurchase(new PurchaseEventArgs(product)) == PurchaseProcessingResult.Pending && !pending.Contains(product))
            {
                pending.Add(product);
            }
        }

        /// <summary>Unity IAP's receipt wrapper; its Payload, as on Google Play, a JSON string holding the purchase and an (empty) signature.</summary>
        private static string Receipt(Product product)
        {
            var transaction = Guid.NewGuid().ToString("N");
            var payload = "{\\\"json\\\":\\\"{\\\\\\\"orderId\\\\\\\":\\\\\\\"" + transaction + "\\\\\\\"}\\\",\\\"signature\\\":\\\"\\\"}";
            return "{\"Store\":\"" + StandInStore.Name + "\",\"TransactionID\":\"" + transaction +
                   "\",\"ProductID\":\"" + product.definition.storeSpecificId + "\",\"Payload\":\"" + payload + "\"}";
        }
    }
}
