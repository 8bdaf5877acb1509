/*
 * Maps numeric error codes from the native order box's failure callback to Unity IAP failure
 * reasons.
 */
using UnityEngine.Purchasing;

namespace PrireVo.WebGL
{
    public static class PurchaseFailureReasonEx
    {
        public static PurchaseFailureReason GetBy(int errorCode)
        {
            switch (errorCode)
            {
                // Codes 1 and 2 and any unlisted code all become Unknown.
                case 1: return PurchaseFailureReason.Unknown;
                case 2: return PurchaseFailureReason.Unknown;
                case 10: return PurchaseFailureReason.SignatureInvalid;
                case 20: return PurchaseFailureReason.ProductUnavailable;
                case 21: return PurchaseFailureReason.PurchasingUnavailable;
                default: return PurchaseFailureReason.Unknown;
            }
        }
    }
}
