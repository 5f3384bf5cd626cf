// Stand-in for Unity IAP (UnityEngine.Purchasing): a store that answers unpaid. Every purchase fails as cancelled by the user; only a test's own StandInStore.PayNextPurchase() makes the next one pay.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }

    public enum PurchaseProcessingResult { Complete, Pending }

    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public interface IPurchasingModule { }

    public interface IStoreConfiguration { }

    public interface IGooglePlayConfiguration : IStoreConfiguration
    {
        void SetPublicKey(string key);
    }

    public interface IExtensionProvider { }

    public interface IStoreController
    {
        void InitiatePurchase(string productId);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ProductDefinition
    {
        public string id;
    }

    public class Product
    {
        public ProductDefinition definition;
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct;
    }

    public class ConfigurationBuilder : IGooglePlayConfiguration
    {
        internal readonly Dictionary<string, ProductType> Products = new Dictionary<string, ProductType>();

        public static ConfigurationBuilder Instance(IPurchasingModule module) => new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            Products[id] = type;
            return this;
        }

        public T Configure<T>() where T : IStoreConfiguration => (T)(object)this;

        public void SetPublicKey(string key)
        {
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new StandInStore(listener, builder.Products);
            Console.WriteLine("[Purchasing] store ready: " + string.Join(", ", builder.Products.Keys));
            // OnInitialized comes at once, inside Initialize, with the store as both controller
            // and extension provider; Unity IAP initializes asynchronously and answers later.
            listener.OnInitialized(store, store);
        }
    }

    /// <summary>
    /// The stand-in store. It never takes payment by itself.
    /// </summary>
    public class StandInStore : IStoreController, IExtensionProvider
    {
        private static bool _payNext;

        private readonly IStoreListener _listener;
        private readonly Dictionary<string, ProductType> _products;

        static StandInStore()
        {
            Engine.OnReset += () => _payNext = false;
        }

        internal StandInStore(IStoreListener listener, Dictionary<string, ProductType> products)
        {
            _listener = listener;
            _products = products;
        }

        /// <summary>
        /// For tests only: the next purchase asked of the store is paid.
        /// </summary>
        public static void PayNextPurchase()
        {
            _payNext = true;
        }

        public void InitiatePurchase(string productId)
        {
            var product = new Product { definition = new ProductDefinition { id = productId } };
            if (!_products.ContainsKey(productId))
            {
                Console.WriteLine($"[Purchasing] purchase {productId}: unknown product");
                _listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
                return;
            }

            if (!_payNext)
            {
                Console.WriteLine($"[Purchasing] purchase {productId}: not paid (cancelled)");
                _listener.OnPurchaseFailed(product, PurchaseFailureReason.UserCancelled);
                return;
            }

            _payNext = false;
            Console.WriteLine($"[Purchasing] purchase {productId}: paid (test)");
            // A paid purchase reaches ProcessPurchase at once, inside InitiatePurchase, and its
            // result is not used, so a Pending result leads to no later redelivery as it would in
            // Unity IAP.
            _listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
        }
    }
}
