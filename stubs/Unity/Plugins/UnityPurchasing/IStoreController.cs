// Stands in for Unity IAP (UnityEngine.Purchasing): the initialised store's products and purchase calls.
namespace UnityEngine.Purchasing
{
    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product, string payload);
        void ConfirmPendingPurchase(Product product);
    }
}
