// Stands in for Unity IAP's configuration (UnityEngine.Purchasing): the purchasing module, the
// builder the products are added to, and the store names and per-store ids they are registered with.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public interface IPurchasingModule
    {
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        private static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

        private StandardPurchasingModule()
        {
        }

        public static StandardPurchasingModule Instance()
        {
            return instance;
        }
    }

    public static class GooglePlay
    {
        public const string Name = "GooglePlay";
    }

    public static class AppleAppStore
    {
        public const string Name = "AppleAppStore";
    }

    /// <summary>A product's id in each store, written as a collection initializer: { storeId, storeName }.</summary>
    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        private readonly Dictionary<string, string> idsByStore = new Dictionary<string, string>();

        public void Add(string id, params string[] stores)
        {
            foreach (var store in stores)
            {
                idsByStore[store] = id;
            }
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
        {
            return idsByStore.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class ConfigurationBuilder
    {
        private readonly List<ProductDefinition> products = new List<ProductDefinition>();

        private ConfigurationBuilder()
        {
        }

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        internal IEnumerable<ProductDefinition> Products
        {
            get { return products; }
        }

        /// <summary>A product added again under the same id replaces the earlier one.</summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            // This machine is no store's platform: the first store's id stands for the product.
            var storeSpecificId = storeIDs.Select(storeId => storeId.Value).DefaultIfEmpty(id).First();
            products.RemoveAll(product => product.id == id);
            products.Add(new ProductDefinition(id, storeSpecificId, type));
            return this;
        }
    }
}
