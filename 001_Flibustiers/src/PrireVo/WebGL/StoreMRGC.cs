/*
 * Connects Unity IAP to the page's native payment box for the MRGC network, pricing products from
 * the game's price tiers. Initialize hands the native store a ready handler. Until that handler
 * fires, Purchase, RetrieveProducts and FinishTransaction wrap their work as actions in a queue,
 * and the handler then drains the queue in arrival order. RetrieveProducts builds metadata whose
 * description is the formatted price, and Purchase later reads that metadata back to build the
 * JSON payload for the order box. All results go back through the IStoreCallback saved by
 * Initialize.
 */
using Flibustiers.Client.Assets.System.Core;
using BelneVo.Flibustiers.Common;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.GD;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;

// ReSharper disable Unity.PerformanceCriticalCodeInvocation
namespace PrireVo.WebGL
{
    public class StoreMRGC : IStore
    {
        private readonly INativeStore _native;
        private readonly string _language;
        private IStoreCallback _store;
        private bool _initialized = false;
        /// <summary>
        /// Actions waiting for the native store's ready signal; Execute drains them first-in
        /// first-out once _initialized is true.
        /// </summary>
        private readonly Queue<Action> _queue = new Queue<Action>();
        private SocialId _socialId;

        // Constructor
        public StoreMRGC()
        {
            _native = new FakeNativeStore();
            _language = IFrameParameters.Languange;
            _socialId = IFrameParameters.SocialId;
        }

        public void Initialize(IStoreCallback callback)
        {
            Debug.Log("[WEBGL_STORE] " + GetType().Name + ":" + MethodBase.GetCurrentMethod().Name + ": BEGIN");
            // Saved before native initialization starts, because queued actions and the order box
            // callbacks all report through it.
            _store = callback;
            _native.Initialize(OnInitializeHandler);
            Debug.Log("[WEBGL_STORE] " + GetType().Name + ":" + MethodBase.GetCurrentMethod().Name + ": END");
        }

        public void Purchase(ProductDefinition product, string developerPayload)
        {
            Execute(() =>
            {
                Debug.Log("[WEBGL_STORE] " + GetType().Name + ":" + MethodBase.GetCurrentMethod().Name + ": BEGIN");

                Debug.Log(GetType().Name + " Purchase, developerPayload: " + developerPayload);
                Screen.fullScreen = false;
                // Reads the metadata stored by RetrieveProducts, so the product must have been
                // returned there first.
                var product_ = _store.products.WithID(product.id);
                // The JSON sent to the order box keeps the caller's payload in code, and price is
                // the localized price cut to an int, so 30.9 becomes 30.
                var payload = new Payload()
                {
                    code = developerPayload,
                    description = product_.metadata.localizedDescription,
                    price = (int)product_.metadata.localizedPrice
                };
                developerPayload = JsonUtility.ToJson(payload);
                _native.ShowOrderBox(developerPayload, orderId =>
                {
                    _store.OnPurchaseSucceeded(product.id, string.Empty, orderId);
                }, (type, error, code) =>
                {
                    // A user cancel is reported as UserCancelled whatever the code is; any other
                    // failure maps its numeric code through PurchaseFailureReasonEx.GetBy.
                    _store.OnPurchaseFailed(new PurchaseFailureDescription(product.id,
                        type == OrderFailType.Cancel ? PurchaseFailureReason.UserCancelled : PurchaseFailureReasonEx.GetBy(code), error));
                });

                Debug.Log("[WEBGL_STORE] " + GetType().Name + ":" + MethodBase.GetCurrentMethod().Name + ": END");

            }, MethodBase.GetCurrentMethod().Name);
        }

        public void RetrieveProducts(ReadOnlyCollection<ProductDefinition> products)
        {
            Execute(() =>
            {
                Debug.Log("[WEBGL_STORE] " + GetType().Name + ":" + MethodBase.GetCurrentMethod().Name + ": BEGIN");
                // Inverts GDConsts.ProductsByPrice, which maps tier to product id, into id to
                // tier; if two tiers share an id, the one seen last wins.
                var dict = new Dictionary<string, PriceTier>();
                foreach (var it in GDConsts.ProductsByPrice)
                {
                    dict[it.Value] = it.Key;
                }
                var productDescriptions = new List<ProductDescription>();
                foreach (var pr in products)
                {
                    // Products with no tier, no price data or no MailRu-currency entry are left
                    // out of the list.
                    if (dict.TryGetValue(pr.id, out var tier))
                    {
                        var priceData = Game.Data.GetPriceDataByTier(tier);
                        if (priceData?.Prices != null)
                        {
                            foreach (var priceEntry in priceData.Prices)
                            {
                                if (priceEntry.Currency != SocialCurrencyType.MailRu) continue;
                                var cost = priceEntry.Amount;
                                var costStr = StorePriceFormatter.MRGCFormatPrice(cost);
                                // Price string, title and description all get the same text, e.g.
                                // amount 30 gives "30 RUB", and the amount becomes the decimal
                                // price.
                                var metadata = new ProductMetadata(costStr, costStr, costStr, StorePriceFormatter.MRGCGetCurrency(), (decimal)cost);
                                // One description is added per MailRu-currency entry, so a tier
                                // with two such entries lists the product twice.
                                productDescriptions.Add(new ProductDescription(pr.id, metadata));
                            }
                        }
                    }
                }
                _store.OnProductsRetrieved(productDescriptions);

                Debug.Log("products count = " + productDescriptions.Count);
                Debug.Log("[WEBGL_STORE] " + GetType().Name + ":" + MethodBase.GetCurrentMethod().Name + ": END");

            }, MethodBase.GetCurrentMethod().Name);
        }

        public void FinishTransaction(ProductDefinition product, string transactionId)
        {
            // Only logs; nothing is sent to the native store.
            Execute(() => { Debug.Log("[WEBGL_STORE] " + GetType().Name + ":" + MethodBase.GetCurrentMethod().Name + ", productId:" + product.id + ", transactionId:" + transactionId); }, MethodBase.GetCurrentMethod().Name);
        }

        private void OnInitializeHandler()
        {
            // The flag must be set before Execute is called, otherwise the empty action would just
            // join the queue and the pending calls would never run.
            _initialized = true;
            Execute(() => { }, "store initialized");
        }

        /// <summary>
        /// Always enqueues first, so once initialized the new action runs after everything already
        /// waiting, which keeps call order.
        /// </summary>
        private void Execute(Action action, string message)
        {
            _queue.Enqueue(action);
            if (_initialized)
            {
                while (_queue.Count != 0)
                {
                    var a = _queue.Dequeue();
                    a();
                }
            }
            else
            {
                Debug.Log("[WEBGL_STORE] add to queue: " + message);
            }
        }

        /// <summary>
        /// Serialized by JsonUtility, which writes these public fields under their own names as the
        /// JSON keys.
        /// </summary>
        [Serializable]
        public class Payload
        {
            public string description;
            public string code;
            public int price;
        }
    }
}
