// Stands in for Unity IAP (UnityEngine.Purchasing): why initialisation failed.
namespace UnityEngine.Purchasing
{
    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable,
        AppNotKnown
    }
}
