/*
 * Implements a Unity Purchasing store for OK that prices products from game price tiers in the OK
 * currency and sends purchases as a JSON order to a native store object. Requests pass through
 * Execute, which holds them in a queue until the native store reports initialization and then runs
 * them in arrival order. Prices are listed only when the social id read at construction is OK;
 * otherwise product retrieval reports an empty list. Purchase reads title, description and price
 * back from products already reported through the saved IStoreCallback.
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
    public class StoreOk : IStore
    {
        /// <summary>
        /// JsonUtility order body; currency and callback are fixed strings, and options and
        /// attributes are never assigned in this class.
        /// </summary>
        [Serializable]
        public class Payload
        {
            public string description;
            public string code;
            public int price;
            public string name;
            public string options;
            public string attributes;
            public string currency = "ok";
            public string callback = "true";
        }

        private readonly INativeStore _native;
        private readonly string _language;
        /// <summary>
        /// Read once at construction; RetrieveProducts checks every price entry against it.
        /// </summary>
        private readonly SocialId _socialId;
        /// <summary>
        /// Actions waiting for initialization, run first-in first-out so requests keep their order.
        /// </summary>
        private readonly Queue<Action> _queue = new Queue<Action>();

        private IStoreCallback _store;
        /// <summary>
        /// Set once by OnInitializeHandler and never cleared; while it is false, Execute only
        /// queues.
        /// </summary>
        private bool _initialized;

        public StoreOk()
        {
            _native = new FakeNativeStore();
            _language = IFrameParameters.Languange;
            _socialId = IFrameParameters.SocialId;
        }

        public void Initialize(IStoreCallback callback)
        {
            Debug.Log($"[WEBGL_STORE] {GetType().Name}:{MethodBase.GetCurrentMethod().Name}: BEGIN");
            _store = callback;
            _native.Initialize(OnInitializeHandler);
            Debug.Log($"[WEBGL_STORE] {GetType().Name}:{MethodBase.GetCurrentMethod().Name}: END");
        }

        public void RetrieveProducts(ReadOnlyCollection<ProductDefinition> products)
        {
            Execute(() =>
            {
                Debug.Log($"[WEBGL_STORE] {GetType().Name}:{MethodBase.GetCurrentMethod().Name}: BEGIN");

                // Inverts ProductsByPrice into a map from product id to tier; if two tiers name
                // the same id, the tier enumerated later wins.
                var gdMapping = new Dictionary<string, PriceTier>();
                foreach (KeyValuePair<PriceTier, string> kvp in GDConsts.ProductsByPrice)
                {
                    gdMapping[kvp.Value] = kvp.Key;
                }

                var descriptions = new List<ProductDescription>();
                // Products with no tier, no price data or no OK entry are left out; a tier with
                // two OK entries would add two descriptions for one id.
                foreach (ProductDefinition product in products)
                {
                    if (gdMapping.TryGetValue(product.id, out var priceTier))
                    {
                        TierPriceData priceData = Flibustiers.Client.Assets.System.Core.Game.Data.GetPriceDataByTier(priceTier);
                        if (priceData?.Prices != null)
                        {
                            foreach (PriceEntry priceEntry in priceData.Prices)
                            {
                                // The social id check runs for each entry, so with a non-OK id
                                // every product is skipped even when OK prices exist.
                                if (_socialId.IsOk() && priceEntry.Currency == (int)Currency.OK)
                                {
                                    double amount = priceEntry.Amount;
                                    string formattedPrice = StorePriceFormatter.OKFormatPrice(amount, _language);
                                    var metadata = new ProductMetadata(
                                        formattedPrice,
                                        formattedPrice,
                                        formattedPrice,
                                        StorePriceFormatter.OKGetCurrency(_language),
                                        (decimal)amount
                                    );
                                    descriptions.Add(
                                        new ProductDescription(product.id, metadata)
                                    );
                                }
                            }
                        }
                    }
                }
                // Reported even when the list is empty.
                _store.OnProductsRetrieved(descriptions);

                Debug.Log($"[WEBGL_STORE] {GetType().Name}:{MethodBase.GetCurrentMethod().Name}: END");
            }, MethodBase.GetCurrentMethod().Name);
        }

        public void Purchase(ProductDefinition product, string developerPayload)
        {
            Execute(() =>
            {
                Debug.Log($"[WEBGL_STORE] {GetType().Name}:{MethodBase.GetCurrentMethod().Name}: BEGIN");
                Debug.Log($"{GetType().Name} Purchase, developerPayload: {developerPayload}");

                Screen.fullScreen = false;

                ProductMetadata metadata = _store.products.WithID(product.id).metadata;

                // The raw developerPayload goes into code without parsing; the price is truncated
                // to int, e.g. 19.5 becomes 19.
                var payload = new Payload()
                {
                    description = metadata.localizedDescription,
                    code = developerPayload,
                    price = (int)metadata.localizedPrice,
                    name = metadata.localizedTitle
                };
                
                developerPayload = JsonUtility.ToJson(payload);
                
                _native.ShowOrderBox(developerPayload, (string orderId) =>
                {
                    // Success passes an empty receipt and the order id as the transaction id.
                    _store.OnPurchaseSucceeded(product.id, string.Empty, orderId);
                }, (OrderFailType type, string error, int code) =>
                {
                    // User cancellation maps to UserCancelled; any other failure type is
                    // translated from its numeric code.
                    _store.OnPurchaseFailed(new PurchaseFailureDescription(
                        product.id,
                        type == OrderFailType.UserCanceledError? PurchaseFailureReason.UserCancelled : PurchaseFailureReasonEx.GetBy(code),
                        error)
                    );
                });

                Debug.Log($"[WEBGL_STORE] {GetType().Name}:{MethodBase.GetCurrentMethod().Name}: END");
            }, MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Only logs, and only once the store is initialized; nothing is sent to the native store.
        /// </summary>
        public void FinishTransaction(ProductDefinition product, string transactionId)
        {
            Execute(() =>
            {
                Debug.Log($"[WEBGL_STORE] {GetType().Name}:{MethodBase.GetCurrentMethod().Name}, productId:{product.id}, transactionId:{transactionId}");
            }, MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Marks the store ready, then runs an empty action through Execute so everything queued
        /// before initialization drains in order.
        /// </summary>
        private void OnInitializeHandler()
        {
            _initialized = true;
            Execute(() => { }, "store initialized");
        }

        /// <summary>
        /// Enqueuing even when ready keeps the order, because a new action runs only after older
        /// queued ones. The message is used only in the log line written when an action is queued.
        /// </summary>
        private void Execute(Action action, string message)
        {
            _queue.Enqueue(action);
            if (_initialized)
            {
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
