// Stands in for Unity IAP (UnityEngine.Purchasing): one product of the store.
namespace UnityEngine.Purchasing
{
    public class Product
    {
        internal Product(string id)
        {
            definition = new ProductDefinition(id);
            metadata = new ProductMetadata("", id, "", "", 0m);
            availableToPurchase = true;
        }

        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        public bool availableToPurchase { get; private set; }
        /// <summary>
        /// Always false here: no receipt is ever set, unlike Unity IAP after a purchase.
        /// </summary>
        public bool hasReceipt { get { return !string.IsNullOrEmpty(receipt); } }
        public string receipt { get; private set; }
        public string transactionID { get; private set; }
    }
}
