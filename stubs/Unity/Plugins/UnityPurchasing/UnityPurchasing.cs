// Stands in for Unity IAP (UnityEngine.Purchasing): the store initialises with the products the game names, but no
// payment ever goes through: every purchase fails as declined, so nothing is bought.
namespace UnityEngine.Purchasing
{
    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            listener.OnInitialized(new Store(listener, builder), new Extensions());
        }

        class Store : IStoreController
        {
            readonly IStoreListener _listener;

            public Store(IStoreListener listener, ConfigurationBuilder builder)
            {
                _listener = listener;
                products = new ProductCollection(builder._products);
            }

            public ProductCollection products { get; private set; }

            public void InitiatePurchase(Product product, string payload)
            {
                _listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }

            public void ConfirmPendingPurchase(Product product)
            {
            }
        }

        class Extensions : IExtensionProvider
        {
        }
    }
}
