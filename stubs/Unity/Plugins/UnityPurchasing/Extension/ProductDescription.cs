// Stands in for Unity IAP (UnityEngine.Purchasing.Extension): a product as a store implementation lists it.
namespace UnityEngine.Purchasing.Extension
{
    public class ProductDescription
    {
        public ProductDescription(string id, ProductMetadata metadata)
        {
            storeSpecificId = id;
            this.metadata = metadata;
        }

        public string storeSpecificId { get; private set; }
        public ProductMetadata metadata { get; private set; }
    }
}
