// Stand-in for Unity IAP: nothing is ever paid, every purchase the game starts is declined.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }

    public enum PurchaseProcessingResult { Complete, Pending }

    public enum PurchaseFailureReason { PurchasingUnavailable, PaymentDeclined, UserCancelled, Unknown }

    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IExtensionProvider
    {
    }

    public class ProductDefinition
    {
        public string id;
        public string storeSpecificId;
        public ProductType type;
    }

    public class Product
    {
        public ProductDefinition definition;
        public bool availableToPurchase;

        public Product(string id, ProductType type, bool available)
        {
            definition = new ProductDefinition { id = id, storeSpecificId = id, type = type };
            availableToPurchase = available;
        }
    }

    public class ProductCollection
    {
        public readonly List<Product> all = new List<Product>();

        public Product WithID(string id)
        {
            return all.Find(p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct;
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder
    {
        public readonly List<Product> products = new List<Product>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        /// <summary>
        /// Every product is marked available here; in Unity IAP availability comes from the store.
        /// </summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new Product(id, type, true));
            return this;
        }
    }

    public class StoreController : IStoreController, IExtensionProvider
    {
        // The controller handed out last, so a test can reach it.
        public static StoreController Last;

        private readonly IStoreListener listener;
        private readonly ProductCollection collection = new ProductCollection();

        public StoreController(IStoreListener listener, IEnumerable<Product> products)
        {
            this.listener = listener;
            collection.all.AddRange(products);
        }

        public ProductCollection products { get { return collection; } }

        /// <summary>
        /// Always declines; Unity IAP would open the store's payment flow instead.
        /// </summary>
        public void InitiatePurchase(Product product)
        {
            Debug.Log("Purchase declined (billing stand-in): " + product.definition.id);
            listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
        }

        // Test hook only: delivers a paid purchase of productId to the listener.
        public PurchaseProcessingResult CompletePaidPurchaseForTest(string productId)
        {
            Product product = collection.WithID(productId) ?? new Product(productId, ProductType.Consumable, false);
            return listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>
        /// Calls OnInitialized at once, before returning; Unity IAP initializes asynchronously and
        /// may call OnInitializeFailed instead.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var controller = new StoreController(listener, builder.products);
            StoreController.Last = controller;
            listener.OnInitialized(controller, controller);
        }
    }
}

namespace UnityEngine.Purchasing.Security
{
    // Receipt validation is not stood in for; this type only gives the namespace a member.
    internal class Placeholder
    {
    }
}
