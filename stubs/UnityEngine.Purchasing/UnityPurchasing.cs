// Plain stand-in of Unity IAP (UnityEngine.Purchasing): the purchasing module, the configuration
// builder and UnityPurchasing.Initialize, with a store that answers every purchase unpaid.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine.Purchasing
{
    /// <summary>
    /// A store module given to <see cref="ConfigurationBuilder.Instance"/>.
    /// </summary>
    public interface IPurchasingModule
    {
    }

    /// <summary>
    /// The standard module. useFakeStoreAlways is kept but changes nothing: the stand-in store
    /// behaves the same either way.
    /// </summary>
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

        public bool useFakeStoreAlways { get; set; }
    }

    /// <summary>
    /// The products the game sells, collected before initialisation.
    /// </summary>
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

        /// <summary>
        /// Adds a product; adding an id a second time replaces the first.
        /// </summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            products.RemoveAll(p => p.id == id);
            products.Add(new ProductDefinition(id, type));
            return this;
        }

        internal IReadOnlyList<ProductDefinition> Products
        {
            get { return products; }
        }
    }

    /// <summary>
    /// Starts the store. Initialize answers at once (inside the call) with OnInitialized and a
    /// controller holding the configured products, priced "$0.99", "$1.99", "$2.99", ... in the
    /// order they were added. The store is a billing service that never takes money: every
    /// InitiatePurchase is answered with OnPurchaseFailed (PaymentDeclined, or ProductUnavailable
    /// for an unknown id), inside the call. Nothing here ever calls ProcessPurchase: a test makes a
    /// purchase pay by calling <c>listener.ProcessPurchase(new PurchaseEventArgs(product))</c>
    /// itself, with the product from <c>controller.products.WithID(id)</c>.
    /// </summary>
    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var definitions = builder.Products;
            var products = new Product[definitions.Count];
            for (var i = 0; i < products.Length; i++)
            {
                var price = "$" + (i + 0.99m).ToString("0.00", CultureInfo.InvariantCulture);
                products[i] = new Product(definitions[i], new ProductMetadata(price));
            }
            Debug.Log("Unity IAP: initialised with " + products.Length + " products");
            listener.OnInitialized(new StoreController(listener, new ProductCollection(products)), new ExtensionProvider());
        }

        private class StoreController : IStoreController
        {
            private readonly IStoreListener listener;

            public StoreController(IStoreListener listener, ProductCollection products)
            {
                this.listener = listener;
                this.products = products;
            }

            public ProductCollection products { get; }

            public void InitiatePurchase(string productId)
            {
                var product = products.WithID(productId);
                if (product == null)
                {
                    Debug.Log("Unity IAP: unknown product " + productId);
                    listener.OnPurchaseFailed(null, PurchaseFailureReason.ProductUnavailable);
                    return;
                }
                Debug.Log("Unity IAP: purchase of " + productId + " answered unpaid");
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }
        }

        private class ExtensionProvider : IExtensionProvider
        {
        }
    }
}
