/*
 * Store that answers every request synchronously through the callback saved by Initialize; calling
 * another method before Initialize leaves that callback null.
 */
using System.Collections.ObjectModel;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;

namespace PrireVo.WebGL
{
    public class StoreEditor : IStore
    {
        IStoreCallback _storeCallback;

        public StoreEditor()
        {
        }

        public void Initialize(IStoreCallback callback)
        {
            _storeCallback = callback;
        }

        /// <summary>
        /// Every definition gets metadata whose price string, title and description are all its id,
        /// with currency "usd" and price 1; for example, id gems becomes "gems", "usd", 1.
        /// </summary>
        public void RetrieveProducts(ReadOnlyCollection<ProductDefinition> products)
        {
            var productDescription = new System.Collections.Generic.List<ProductDescription>();
            foreach (var product in products)
            {
                productDescription.Add(new ProductDescription(product.id, new ProductMetadata(product.id, product.id, product.id, "usd", 1)));
            }
            _storeCallback.OnProductsRetrieved(productDescription);
        }

        /// <summary>
        /// Succeeds at once with the fixed transaction id "transactionId"; the developer payload is
        /// ignored.
        /// </summary>
        public void Purchase(ProductDefinition product, string developerPayload)
        {
            FinishTransaction(product, "transactionId");
        }

        public void FinishTransaction(ProductDefinition product, string transactionId)
        {
            _storeCallback.OnPurchaseSucceeded(product.storeSpecificId, "receipt", transactionId);
        }
    }
}
