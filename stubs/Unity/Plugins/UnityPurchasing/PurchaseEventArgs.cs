// Stands in for Unity IAP (UnityEngine.Purchasing): a purchase the store reports.
namespace UnityEngine.Purchasing
{
    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }
    }
}
