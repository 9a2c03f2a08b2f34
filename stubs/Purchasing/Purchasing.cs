// Stand-in for Unity IAP (UnityEngine.Purchasing): billing that is never reached. Initialize answers at once
// with the builder's products, which carry no receipt; every purchase fails. Only a test's own call
// (UnityPurchasing.TestPayNextPurchase) makes the next purchase paid.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable }
    public enum PurchaseProcessingResult { Complete }
    public enum PurchaseFailureReason { PurchasingUnavailable }
    public enum InitializationFailureReason { }

    public class AppleAppStore { public const string Name = "AppleAppStore"; }

    public interface IPurchasingModule { }
    public interface IAppleExtensions { void RestoreTransactions(Action<bool> callback); }
    public interface IExtensionProvider { T GetExtension<T>(); }
    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }
    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        readonly List<KeyValuePair<string, string>> ids = new List<KeyValuePair<string, string>>();
        public void Add(string id, params string[] stores) { foreach (string s in stores) ids.Add(new KeyValuePair<string, string>(s, id)); }
        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() => ids.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => ids.GetEnumerator();
    }

    public class ConfigurationBuilder
    {
        internal readonly List<Product> products = new List<Product>();
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) => new ConfigurationBuilder();
        /// <summary>
        /// type and storeIDs are ignored: products are keyed by id alone, whatever per-store ids
        /// were added.
        /// </summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            products.Add(new Product { definition = new ProductDefinition { id = id }, metadata = new ProductMetadata() });
            return this;
        }
    }

    public class ProductDefinition { public string id { get; internal set; } }

    public class ProductMetadata
    {
        /// <summary>
        /// Metadata stays empty here; Unity IAP fills price, description and currency from the
        /// store after initializing.
        /// </summary>
        public string localizedPriceString { get; internal set; } = "";
        public string localizedDescription { get; internal set; } = "";
        public string isoCurrencyCode { get; internal set; } = "";
    }

    public class Product
    {
        public ProductDefinition definition { get; internal set; }
        public ProductMetadata metadata { get; internal set; }
        /// <summary>
        /// Always true here, whatever the store would say.
        /// </summary>
        public bool availableToPurchase => true;
        public string receipt { get; internal set; }
        public bool hasReceipt => receipt != null;
        public string transactionID { get; internal set; }
    }

    public class ProductCollection
    {
        public Product[] all { get; internal set; }
        public Product WithID(string id) => all.FirstOrDefault(p => p.definition.id == id);
    }

    public class PurchaseEventArgs { public Product purchasedProduct { get; internal set; } }

    public static class UnityPurchasing
    {
        static string payNext;
        static int transactions;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new Store { listener = listener, products = new ProductCollection { all = builder.products.ToArray() } };
            listener.OnInitialized(store, store);
        }

        // Stand-in only: a test makes the next purchase paid; its receipt carries this payload.
        public static void TestPayNextPurchase(string payload) => payNext = payload;

        class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            public IStoreListener listener;
            public ProductCollection products { get; set; }
            public T GetExtension<T>() => (T)(object)this;
            /// <summary>
            /// Reports success and restores nothing, so ProcessPurchase is never called for earlier
            /// purchases, unlike a real restore on Apple's store.
            /// </summary>
            public void RestoreTransactions(Action<bool> callback) => callback?.Invoke(true);

            public void InitiatePurchase(Product product)
            {
                Console.WriteLine("[UnityPurchasing] purchase " + product.definition.id + (payNext != null ? " paid" : " failed"));
                if (payNext == null) { listener.OnPurchaseFailed(product, PurchaseFailureReason.PurchasingUnavailable); return; }
                product.transactionID = "test-transaction-" + ++transactions;
                product.receipt = JsonSerializer.Serialize(new Dictionary<string, string> { ["Store"] = AppleAppStore.Name, ["TransactionID"] = product.transactionID, ["Payload"] = payNext });
                payNext = null;
                listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
            }
        }
    }
}
