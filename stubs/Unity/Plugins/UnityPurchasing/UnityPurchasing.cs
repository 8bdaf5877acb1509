// Stands in for Unity IAP (UnityEngine.Purchasing): no store is reachable, so initialisation always fails and nothing
// can be bought.
namespace UnityEngine.Purchasing
{
    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            listener.OnInitializeFailed(InitializationFailureReason.PurchasingUnavailable);
        }
    }
}
