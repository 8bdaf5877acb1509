// Stands in for Unity IAP (UnityEngine.Purchasing.Extension): how a store implementation reports back.
using System.Collections.Generic;

namespace UnityEngine.Purchasing.Extension
{
    public interface IStoreCallback
    {
        ProductCollection products { get; }
        void OnProductsRetrieved(List<ProductDescription> products);
        void OnPurchaseSucceeded(string storeSpecificId, string receipt, string transactionIdentifier);
        void OnPurchaseFailed(PurchaseFailureDescription desc);
    }
}
