// Stand-in for Unity IAP's set-up classes (UnityEngine.Purchasing: UnityPurchasing, ConfigurationBuilder, StandardPurchasingModule), written for this project.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public class StandardPurchasingModule
    {
        private StandardPurchasingModule()
        {
        }

        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        private ConfigurationBuilder()
        {
        }

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            if (products.Find(p => p.id == id) == null)
                products.Add(new ProductDefinition(id));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>
        /// The listener's OnInitialized is called on a later frame with a store that knows the
        /// products added to the builder.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new BillingStore(listener, new ProductCollection(builder.products));
            BillingStore.Later(() => listener.OnInitialized(store, store));
        }
    }
}
