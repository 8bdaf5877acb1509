// Stands in for Unity IAP (UnityEngine.Purchasing): the products the store knows.
namespace UnityEngine.Purchasing
{
    public class ProductCollection
    {
        // No store is reached, so no product is known.
        public Product WithID(string id)
        {
            return null;
        }
    }
}
