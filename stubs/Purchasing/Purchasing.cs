// Stand-in for the billing service (UnityEngine.Purchasing), not rebuilt: it is set up at once with
// the product ids given, each with a placeholder price and none owned, and every purchase fails
// unpaid. Only a test's own call (MarkOwned, CompletePurchases) says otherwise.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum PurchaseFailureReason { PurchasingUnavailable, UserCancelled, PaymentDeclined, Unknown }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public class ProductMetadata
    {
        public string localizedPriceString { get; internal set; }
    }

    public class Product
    {
        public string id { get; internal set; }
        public bool hasReceipt { get; internal set; }
        public ProductMetadata metadata { get; } = new ProductMetadata();
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; internal set; }
    }

    public interface IExtensionProvider { }

    public interface IStoreController
    {
        Product WithID(string id);
        void InitiatePurchase(string id);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public class ConfigurationBuilder
    {
        internal readonly List<string> ids = new List<string>();
        public static ConfigurationBuilder Instance() => new ConfigurationBuilder();
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            ids.Add(id);
            return this;
        }
    }

    public static class UnityPurchasing
    {
        static readonly HashSet<string> owned = new HashSet<string>();
        static bool completes;

        static UnityPurchasing() { Host.Resetting += () => { owned.Clear(); completes = false; }; }

        /// <summary>A test's own call: the store holds a receipt for this product.</summary>
        public static void MarkOwned(string id) => owned.Add(id);
        /// <summary>A test's own call: purchases complete from now on.</summary>
        public static void CompletePurchases(bool value) => completes = value;

        /// <summary>
        /// OnInitialized is called at once, inside this call, and OnInitializeFailed never is,
        /// unlike the service, which answers later and can fail.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder) =>
            listener.OnInitialized(new Store(listener, builder.ids), new Extensions());

        sealed class Extensions : IExtensionProvider { }

        sealed class Store : IStoreController
        {
            readonly IStoreListener listener;
            readonly Dictionary<string, Product> products;

            public Store(IStoreListener listener, IEnumerable<string> ids)
            {
                this.listener = listener;
                products = ids.Distinct().ToDictionary(id => id, id => new Product { id = id });
                foreach (var p in products.Values) p.metadata.localizedPriceString = "$0.99";
            }

            public Product WithID(string id)
            {
                if (!products.TryGetValue(id, out Product p)) return null;
                p.hasReceipt = owned.Contains(id);
                return p;
            }

            public void InitiatePurchase(string id)
            {
                Product p = WithID(id);
                if (p == null) return;
                if (!completes)
                {
                    listener.OnPurchaseFailed(p, PurchaseFailureReason.PaymentDeclined);
                    return;
                }
                owned.Add(id);
                p.hasReceipt = true;
                // The listener's returned result is ignored, so Pending never holds a purchase
                // back, as the service does until the purchase is confirmed.
                listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = p });
            }
        }
    }
}
