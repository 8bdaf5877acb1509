/*
 * Implements a Unity Purchasing store that prices products from game price tiers in the MailRuRus
 * currency and routes purchases through a native store object's order box. Every public request is
 * wrapped by Execute into a queue. Until the native store calls back from Initialize, actions only
 * accumulate; after that they run in arrival order. Purchase reads the product's title and price
 * back from the callback's product collection, so RetrieveProducts must already have reported that
 * product. Results reach Unity only through the IStoreCallback saved in Initialize.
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
    public class StoreMailRu : IStore
    {
        /// <summary>
        /// JSON body for the order box; JsonUtility serializes these field names exactly as
        /// written.
        /// </summary>
        [Serializable]
        public class Payload
        {
            public uint service_id;
            public string service_name;
            public int mailiki_price;
        }

        private readonly INativeStore _native;
        private readonly string _language;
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

        public StoreMailRu()
        {
            _native = new FakeNativeStore();
            _language = IFrameParameters.Languange;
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
                // Products with no tier, no price data or no MailRuRus entry are left out; a tier
                // with two MailRuRus entries would add two descriptions for one id.
                foreach (ProductDefinition product in products)
                {
                    if (gdMapping.TryGetValue(product.id, out var priceTier))
                    {
                        TierPriceData priceData = Flibustiers.Client.Assets.System.Core.Game.Data.GetPriceDataByTier(priceTier);
                        if (priceData?.Prices != null)
                        {
                            foreach (PriceEntry priceEntry in priceData.Prices)
                            {
                                if (priceEntry.Currency == (int)Currency.MailRuRus)
                                {
                                    double amount = priceEntry.Amount;
                                    string formattedPrice = StorePriceFormatter.MailRuFormatPrice(amount, _language);
                                    // The formatted price fills title, description and price
                                    // string alike, while the numeric price keeps the raw amount.
                                    var metadata = new ProductMetadata(
                                        formattedPrice,
                                        formattedPrice,
                                        formattedPrice,
                                        StorePriceFormatter.MailRuGetCurrency(_language),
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

                // A payload that is not an unsigned integer, such as "abc" or "-1", ends the
                // action here, and neither success nor failure is reported.
                if (!uint.TryParse(developerPayload,  out uint developerPayloadAsUint))
                {
                    return;
                }

                ProductMetadata metadata = _store.products.WithID(product.id).metadata;

                // The price is truncated to int, e.g. 9.99 becomes 9; a payload of "42" becomes
                // service_id 42.
                var payload = new Payload()
                {
                    service_id = developerPayloadAsUint, 
                    service_name = metadata.localizedTitle,
                    mailiki_price = (int)metadata.localizedPrice,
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
