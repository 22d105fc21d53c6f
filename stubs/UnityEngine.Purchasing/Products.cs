// Plain stand-in of Unity IAP (UnityEngine.Purchasing): products, their definitions, metadata and
// the product collection of a store controller.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable
    }

    /// <summary>
    /// A product as the game configured it.
    /// </summary>
    public class ProductDefinition
    {
        internal ProductDefinition(string id, ProductType type)
        {
            this.id = id;
            this.type = type;
        }

        public string id { get; }

        public ProductType type { get; }
    }

    /// <summary>
    /// What the store says about a product.
    /// </summary>
    public class ProductMetadata
    {
        internal ProductMetadata(string localizedPriceString)
        {
            this.localizedPriceString = localizedPriceString;
        }

        public string localizedPriceString { get; }
    }

    /// <summary>
    /// A product of the store. Only the store stand-in makes them (a test reaches one through
    /// IStoreController.products.WithID).
    /// </summary>
    public class Product
    {
        internal Product(ProductDefinition definition, ProductMetadata metadata)
        {
            this.definition = definition;
            this.metadata = metadata;
        }

        public ProductDefinition definition { get; }

        public ProductMetadata metadata { get; }
    }

    /// <summary>
    /// The products of an initialised store.
    /// </summary>
    public class ProductCollection
    {
        private readonly Product[] products;

        internal ProductCollection(Product[] products)
        {
            this.products = products;
        }

        /// <summary>
        /// The product with that id, or null.
        /// </summary>
        public Product WithID(string id)
        {
            return Array.Find(products, p => p.definition.id == id);
        }
    }

    /// <summary>
    /// A product's id in each store, written as a collection initializer:
    /// <c>new IDs { { id, GooglePlay.Name } }</c>.
    /// </summary>
    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        private readonly Dictionary<string, string> idByStore = new Dictionary<string, string>();

        /// <summary>
        /// The product is known as <paramref name="id"/> in each of the given stores.
        /// </summary>
        public void Add(string id, params string[] stores)
        {
            foreach (var store in stores)
                idByStore[store] = id;
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
        {
            return idByStore.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// The Google Play store's name, as used in <see cref="IDs"/>.
    /// </summary>
    public class GooglePlay
    {
        public const string Name = "GooglePlay";
    }
}
