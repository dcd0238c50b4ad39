// Stands in for Unity IAP (UnityEngine.Purchasing). The store initialises with the products the game
// configures, but it answers unpaid: every purchase fails with PaymentDeclined. Only a test's own call to
// StoreStandIn.ApprovePurchasesForTests(true) makes purchases go through. Callbacks arrive on the next
// frame, as the real store answers asynchronously.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }

    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid,
        UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown
    }

    public enum PurchaseProcessingResult { Complete, Pending }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public interface IStoreExtension { }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
        void InitiatePurchase(string productId);
        void ConfirmPendingPurchase(Product product);
    }

    public interface IPurchasingModule { }

    public class StandardPurchasingModule : IPurchasingModule
    {
        static readonly StandardPurchasingModule s_Instance = new StandardPurchasingModule();
        public static StandardPurchasingModule Instance() => s_Instance;
    }

    public class ProductDefinition
    {
        public string id { get; }
        public string storeSpecificId { get; }
        public ProductType type { get; }
        public ProductDefinition(string id, string storeSpecificId, ProductType type) { this.id = id; this.storeSpecificId = storeSpecificId; this.type = type; }
        public ProductDefinition(string id, ProductType type) : this(id, id, type) { }
    }

    public class ProductMetadata
    {
        /// <summary>
        /// Every text here stays empty and localizedPrice stays 0, whereas Unity IAP fills the
        /// metadata from the store's product listing.
        /// </summary>
        public string localizedPriceString { get; } = "";
        public string localizedTitle { get; } = "";
        public string localizedDescription { get; } = "";
        public string isoCurrencyCode { get; } = "";
        public decimal localizedPrice { get; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition) { this.definition = definition; }

        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; } = new ProductMetadata();
        /// <summary>
        /// Always true in this stub, whereas Unity IAP reports whether the store actually offers
        /// the product.
        /// </summary>
        public bool availableToPurchase => true;
        public bool hasReceipt => receipt != null;
        public string receipt { get; internal set; }
        public string transactionID { get; internal set; }
    }

    public class ProductCollection
    {
        readonly Product[] m_Products;
        internal ProductCollection(IEnumerable<Product> products) { m_Products = products.ToArray(); }

        public Product[] all => m_Products;
        public Product WithID(string id) => m_Products.FirstOrDefault(p => p.definition.id == id);
        public Product WithStoreSpecificID(string id) => m_Products.FirstOrDefault(p => p.definition.storeSpecificId == id);
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product p) { purchasedProduct = p; }
        public Product purchasedProduct { get; }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> m_Products = new List<ProductDefinition>();

        ConfigurationBuilder() { }
        /// <summary>
        /// The purchasing modules are ignored, and a bare builder is returned whatever is passed.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) => new ConfigurationBuilder();

        public HashSet<ProductDefinition> products => new HashSet<ProductDefinition>(m_Products);

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            m_Products.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var controller = new StoreStandIn.Controller(listener, builder.m_Products.Select(d => new Product(d)));
            StoreStandIn.NextFrame(() =>
            {
                if (controller.products.all.Length == 0) listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                else listener.OnInitialized(controller, new StoreStandIn.Extensions());
            });
        }
    }

    // The stand-in's own handle (no Unity IAP counterpart).
    public static class StoreStandIn
    {
        static bool s_Approve;
        static readonly List<Action> s_Pending = new List<Action>();
        static bool s_Hooked;

        // Only tests call this: true makes the store take payment for every purchase.
        public static void ApprovePurchasesForTests(bool approve) => s_Approve = approve;

        internal static void NextFrame(Action a)
        {
            if (!s_Hooked)
            {
                s_Hooked = true;
                EngineHost.FrameUpdate += RunPending;
            }
            s_Pending.Add(a);
        }

        static void RunPending()
        {
            if (s_Pending.Count == 0) return;
            var run = s_Pending.ToArray();
            s_Pending.Clear();
            foreach (var a in run) a();
        }

        internal class Extensions : IExtensionProvider
        {
            /// <summary>
            /// Gives the default, which is null for an interface, for every extension, whereas
            /// Unity IAP hands back the store's extension object where the platform has one.
            /// </summary>
            public T GetExtension<T>() where T : IStoreExtension => default(T);
        }

        internal class Controller : IStoreController
        {
            readonly IStoreListener m_Listener;
            int m_Transactions;

            internal Controller(IStoreListener listener, IEnumerable<Product> products)
            {
                m_Listener = listener;
                this.products = new ProductCollection(products);
            }

            public ProductCollection products { get; }

            public void InitiatePurchase(string productId) => InitiatePurchase(products.WithID(productId));

            public void InitiatePurchase(Product product)
            {
                NextFrame(() =>
                {
                    if (product == null)
                    {
                        m_Listener.OnPurchaseFailed(null, PurchaseFailureReason.ProductUnavailable);
                    }
                    else if (!s_Approve)
                    {
                        m_Listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                    }
                    else
                    {
                        product.transactionID = "standin-" + (++m_Transactions);
                        product.receipt = "{\"Store\":\"fake\",\"TransactionID\":\"" + product.transactionID + "\",\"Payload\":\"\"}";
                        // What ProcessPurchase returns is ignored here, so a Pending answer leaves
                        // nothing open, whereas Unity IAP keeps such a purchase pending until
                        // ConfirmPendingPurchase.
                        m_Listener.ProcessPurchase(new PurchaseEventArgs(product));
                    }
                });
            }

            /// <summary>
            /// Does nothing in this stub, whereas Unity IAP uses this call to finish a purchase
            /// that ProcessPurchase left Pending.
            /// </summary>
            public void ConfirmPendingPurchase(Product product) { }
        }
    }
}
