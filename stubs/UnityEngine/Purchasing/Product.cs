// Stand-in for Unity IAP's product types (UnityEngine.Purchasing: Product, ProductDefinition, ProductMetadata, ProductCollection, PurchaseEventArgs), written for this project.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public class ProductDefinition
    {
        public string id { get; }

        internal ProductDefinition(string id)
        {
            this.id = id;
        }
    }

    /// <summary>
    /// The store knows no prices: every text is empty and the price 0.
    /// </summary>
    public class ProductMetadata
    {
        public string localizedPriceString { get; } = string.Empty;
        public string localizedTitle { get; } = string.Empty;
        public string localizedDescription { get; } = string.Empty;
        public string isoCurrencyCode { get; } = string.Empty;
        public decimal localizedPrice { get; }
    }

    public class Product
    {
        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; } = new ProductMetadata();
        public bool availableToPurchase { get { return true; } }
        public bool hasReceipt { get { return false; } }
        public string receipt { get { return null; } }

        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
        }
    }

    public class ProductCollection
    {
        private readonly List<Product> all = new List<Product>();

        internal ProductCollection(IEnumerable<ProductDefinition> definitions)
        {
            foreach (ProductDefinition definition in definitions)
                all.Add(new Product(definition));
        }

        /// <summary>
        /// null for an id the store was not given.
        /// </summary>
        public Product WithID(string id)
        {
            return all.Find(p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; }

        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }
    }
}
