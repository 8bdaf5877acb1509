/*
 * Sells products for Unity IAP through a web page's order box, priced in VK votes. Every public
 * call becomes an action passed to Execute, which holds it in a queue until the native layer calls
 * OnInitializeHandler and then runs the queue in order. Products find their price tier by
 * reversing GDConsts.ProductsByPrice, and each tier's VK entries are formatted for the language
 * the page passed in. A purchase sends only the developer payload to the order box and reports
 * success or failure to the IStoreCallback set in Initialize.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.GD;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;
using Screen = UnityEngine.Screen;

namespace PrireVo.WebGL
{
    /// <summary>
    /// VK store, priced in votes (the tiers' Currency.VK entries), with the same queue-until-ready
    /// behaviour as StoreOk: every public call waits until the native payment layer is ready.
    /// </summary>
    public class StoreVk : IStore
    {
        /// <summary>
        /// JsonUtility output for VK's order box: an item order whose item is the developer payload.
        /// </summary>
        [Serializable]
        public class Payload
        {
            /// <summary>
            /// With payload "r42" JsonUtility writes {"type":"item","item":"r42"}; the product id
            /// itself is not sent, only the developer payload.
            /// </summary>
            public string type = "item";
            public string item;
        }

        private readonly INativeStore _native;
        /// <summary>
        /// Read once at construction from the page's language parameter, empty outside a web page;
        /// it picks the price format and currency code for every product.
        /// </summary>
        private readonly string _language;
        private readonly Queue<Action> _queue = new Queue<Action>();

        private IStoreCallback _store;
        private bool _initialized;

        public StoreVk()
        {
            // FakeNativeStore answers Initialize at once and fails every order box with Cancel.
            _native = new FakeNativeStore();
            _language = IFrameParameters.Languange;
        }

        public void Initialize(IStoreCallback callback)
        {
            Debug.Log($"[WEBGL_STORE] {GetType().Name}:{MethodBase.GetCurrentMethod().Name}");
            _store = callback;
            _native.Initialize(OnInitializeHandler);
        }

        /// <summary>
        /// Lists each product that has a tier with a vote price; the others are left out.
        /// </summary>
        public void RetrieveProducts(ReadOnlyCollection<ProductDefinition> products)
        {
            Execute(() =>
            {
                // Reverses tier to product id into product id to tier; a product id shared by two
                // tiers keeps the later one enumerated.
                var gdMapping = new Dictionary<string, PriceTier>();
                foreach (KeyValuePair<PriceTier, string> kvp in GDConsts.ProductsByPrice)
                {
                    gdMapping[kvp.Value] = kvp.Key;
                }

                var descriptions = new List<ProductDescription>();
                foreach (ProductDefinition product in products)
                {
                    // Unknown products and tiers without price data are dropped without notice.
                    if (!gdMapping.TryGetValue(product.id, out var priceTier))
                    {
                        continue;
                    }
                    TierPriceData priceData = Flibustiers.Client.Assets.System.Core.Game.Data.GetPriceDataByTier(priceTier);
                    if (priceData?.Prices == null)
                    {
                        continue;
                    }
                    foreach (PriceEntry priceEntry in priceData.Prices)
                    {
                        // One description per VK entry, so a tier with several vote prices lists
                        // the product several times and one with none omits it.
                        if (priceEntry.Currency == (int)Currency.VK)
                        {
                            double amount = priceEntry.Amount;
                            // Price string, title and description all get the same formatted text;
                            // the amount is kept as the decimal localized price with the
                            // language's currency code.
                            string formattedPrice = StorePriceFormatter.VKFormatPrice(amount, _language);
                            var metadata = new ProductMetadata(formattedPrice, formattedPrice, formattedPrice,
                                StorePriceFormatter.VKGetCurrency(_language), (decimal)amount);
                            descriptions.Add(new ProductDescription(product.id, metadata));
                        }
                    }
                }
                _store.OnProductsRetrieved(descriptions);
            }, MethodBase.GetCurrentMethod().Name);
        }

        public void Purchase(ProductDefinition product, string developerPayload)
        {
            Execute(() =>
            {
                Debug.Log($"{GetType().Name} Purchase, developerPayload: {developerPayload}");
                Screen.fullScreen = false;

                var payload = JsonUtility.ToJson(new Payload { item = developerPayload });
                _native.ShowOrderBox(payload, (string orderId) =>
                {
                    // The order id is passed as the transaction id with an empty receipt.
                    _store.OnPurchaseSucceeded(product.id, string.Empty, orderId);
                }, (OrderFailType type, string error, int code) =>
                {
                    // UserCancelled is reported only for UserCanceledError; Cancel and any other
                    // type go through PurchaseFailureReasonEx.GetBy with the numeric code.
                    _store.OnPurchaseFailed(new PurchaseFailureDescription(
                        product.id,
                        type == OrderFailType.UserCanceledError ? PurchaseFailureReason.UserCancelled : PurchaseFailureReasonEx.GetBy(code),
                        error));
                });
            }, MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Only logged; VK needs no confirmation from the client.
        /// </summary>
        public void FinishTransaction(ProductDefinition product, string transactionId)
        {
            Execute(() =>
            {
                Debug.Log($"[WEBGL_STORE] {GetType().Name}:FinishTransaction, productId:{product.id}, transactionId:{transactionId}");
            }, MethodBase.GetCurrentMethod().Name);
        }

        private void OnInitializeHandler()
        {
            // The flag must be true before this Execute, or the empty action would only join the
            // queue and nothing queued would run.
            _initialized = true;
            Execute(() => { }, "store initialized");
        }

        private void Execute(Action action, string message)
        {
            _queue.Enqueue(action);
            if (_initialized)
            {
                // Keeps dequeuing until empty, so actions queued while another runs are handled in
                // the same pass.
                while (_queue.Count != 0)
                {
                    _queue.Dequeue().Invoke();
                }
            }
            else
            {
                Debug.Log($"[WEBGL_STORE] add to queue: {message}");
            }
        }
    }
}
