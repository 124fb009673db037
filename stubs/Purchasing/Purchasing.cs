// Stand-in for Unity IAP (UnityEngine.Purchasing): a store that answers unpaid. Initialize hands the listener the
// products the builder was given, available and without receipts; every purchase ends in OnPurchaseFailed with
// PaymentDeclined; a restore finds no purchases. Everything answers at once.
// StoreStandIn.AnswerPaid is for tests only: a test may set it to make a purchase succeed (ProcessPurchase with a
// receipt). Nothing in src/ or host/ may set it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    /// <summary>Test-only hook: when set and it answers true for a product, that purchase is paid. Default null: unpaid.</summary>
    public static class StoreStandIn
    {
        public static Func<Product, bool> AnswerPaid;
    }

    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum PurchaseFailureReason { ProductUnavailable, PaymentDeclined }
    public enum InitializationFailureReason { NoProductsAvailable }

    public interface IPurchasingModule { }
    public interface IStoreExtension { }
    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }
    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }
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

    public static class AppleAppStore { public const string Name = "AppleAppStore"; }
    public static class GooglePlay { public const string Name = "GooglePlay"; }

    public class StandardPurchasingModule : IPurchasingModule
    {
        static StandardPurchasingModule instance;
        StandardPurchasingModule() { }
        public static StandardPurchasingModule Instance() { return instance ?? (instance = new StandardPurchasingModule()); }
    }

    /// <summary>A product's store-specific ids, one per store name.</summary>
    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        readonly Dictionary<string, string> byStore = new Dictionary<string, string>();
        public void Add(string id, params string[] stores) { foreach (string s in stores) byStore[s] = id; }
        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() { return byStore.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
        ConfigurationBuilder() { }

        /// <summary>
        /// The modules passed in are ignored here, while in Unity IAP they decide which stores the
        /// builder configures.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }

        public ConfigurationBuilder AddProduct(string id, ProductType type) { return AddProduct(id, type, null); }
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            // This store is neither Google Play nor the App Store, so a product's store id is its own id.
            products.RemoveAll(p => p.id == id);
            products.Add(new ProductDefinition(id, id, type));
            return this;
        }
    }

    public class ProductDefinition
    {
        public string id { get; private set; }
        public string storeSpecificId { get; private set; }
        public ProductType type { get; private set; }
        public ProductDefinition(string id, string storeSpecificId, ProductType type) { this.id = id; this.storeSpecificId = storeSpecificId; this.type = type; }
    }

    /// <summary>What the store says about a product; this store has no price list, so the price is empty.</summary>
    public class ProductMetadata
    {
        public string localizedPriceString { get; private set; } = string.Empty;
        public decimal localizedPrice { get; private set; }
        public string isoCurrencyCode { get; private set; } = string.Empty;
    }

    public class Product
    {
        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        public bool availableToPurchase { get; private set; }
        public string receipt { get; internal set; }
        public bool hasReceipt { get { return !string.IsNullOrEmpty(receipt); } }
        internal Product(ProductDefinition definition) { this.definition = definition; metadata = new ProductMetadata(); availableToPurchase = true; }
    }

    public class ProductCollection
    {
        readonly Product[] products;
        internal ProductCollection(IEnumerable<Product> products) { this.products = products.ToArray(); }
        public Product[] all { get { return products; } }
        public Product WithID(string id) { return products.FirstOrDefault(p => p.definition.id == id) ?? products.FirstOrDefault(p => p.definition.storeSpecificId == id); }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }
        internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (builder.products.Count == 0)
            {
                Debug.Log("Purchasing: no products to initialize");
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }
            var store = new Store(listener, builder.products.Select(d => new Product(d)));
            Debug.Log("Purchasing: initialized with " + store.products.all.Length + " products, no receipts");
            listener.OnInitialized(store, store);
        }

        sealed class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            readonly IStoreListener listener;
            public ProductCollection products { get; private set; }

            public Store(IStoreListener listener, IEnumerable<Product> products)
            {
                this.listener = listener;
                this.products = new ProductCollection(products);
            }

            public void InitiatePurchase(Product product)
            {
                if (product == null || !products.all.Contains(product) || !product.availableToPurchase)
                {
                    Debug.Log("Purchasing: " + product?.definition.id + " is not available");
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
                    return;
                }
                if (StoreStandIn.AnswerPaid != null && StoreStandIn.AnswerPaid(product))
                {
                    product.receipt = "{\"Store\":\"StandIn\",\"TransactionID\":\"" + Guid.NewGuid().ToString("N") + "\",\"Payload\":\"\"}";
                    Debug.Log("Purchasing: " + product.definition.id + " paid");
                    // The Complete or Pending that the listener returns is ignored here, while
                    // Unity IAP keeps a Pending transaction open until ConfirmPendingPurchase is
                    // called.
                    listener.ProcessPurchase(new PurchaseEventArgs(product));
                    return;
                }
                Debug.Log("Purchasing: " + product.definition.id + " not paid");
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }

            public T GetExtension<T>() where T : IStoreExtension { return this is T ext ? ext : default(T); }

            public void RestoreTransactions(Action<bool> callback)
            {
                Debug.Log("Purchasing: restore found no purchases");
                callback?.Invoke(true);
            }
        }
    }
}
