// Stands in for Unity IAP (UnityEngine.Purchasing): whether the game has finished with a purchase.
namespace UnityEngine.Purchasing
{
    public enum PurchaseProcessingResult
    {
        Pending
    }
}
