// Stands in for Unity IAP (UnityEngine.Purchasing): why a purchase failed.
namespace UnityEngine.Purchasing
{
    public enum PurchaseFailureReason
    {
        PurchasingUnavailable,
        SignatureInvalid,
        ProductUnavailable,
        PaymentDeclined,
        UserCancelled,
        Unknown
    }
}
