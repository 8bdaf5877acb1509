/*
 * Wraps Unity IAP for consumable in-app purchases. Init registers one product per price tier and
 * starts store initialization, whose outcome arrives through the IStoreListener callbacks. After
 * OnInitialized, registered listeners are notified and offers can be bought by price tier. Each
 * purchase stores its success and failure callbacks plus a do-not-reload cookie. ProcessPurchase
 * extracts the purchase token from the store receipt, sends it for server validation and returns
 * Pending. The purchase is confirmed with the store only when the server validates it or reports
 * it already consumed or never paid.
 */
namespace Flibustiers.Client.System.Scripts.IAP
{
    using global::System;
    using global::System.Collections.Generic;

    using BelneVo.Flibustiers.Client.Api.Lifetimes;
    using Flibustiers.Client.Assets.System.Core.Extensions;
    using static Flibustiers.Client.Assets.System.Core.Game;
    using Flibustiers.Client.System.Scripts.Analytics;

    using BelneVo.Flibustiers.Common.Api;
    using BelneVo.Flibustiers.Common.GD;

    using BelneVo.Shared;

    using UnityEngine;
    using UnityEngine.Purchasing;
    using UnityEngine.Purchasing.Extension;

    public class IAPService : MonoBehaviour, IStoreListener
    {
        private static IAPService _instance;
        private IStoreController _controller;
        private IExtensionProvider _extensions;
        /// <summary>
        /// Sent as StoreKind in validation requests; it is not reassigned in this class.
        /// </summary>
        private PlatformStoreKind _currentStore = PlatformStoreKind.DebugStore;

        /// <summary>
        /// Callbacks of the latest Purchase call; each new purchase overwrites them, so only one
        /// purchase's callbacks are held at a time.
        /// </summary>
        private Action<PurchaseEventArgs> _successAction;
        private Action<Product, PurchaseFailureReason> _failAction;

        /// <summary>
        /// Taken in Purchase and disposed in ProcessPurchase or OnPurchaseFailed.
        /// </summary>
        private IDisposable _purchasingCookie;

        private List<Action> _purchaseInitializedListeners = new List<Action>();

        private IAPService()
        {
        }

        public static IAPService Instance
        {
            get
            {
                if (_instance != null)
                {
                    return _instance;
                }

                _instance = new GameObject("IAPService", typeof(IAPService)).GetComponent<IAPService>();
                DontDestroyOnLoad(_instance.gameObject);
                return _instance;
            }
        }

        /// <summary>
        /// Product ids come from GDConsts.ProductsByPrice, one for each PriceTier value. A tier
        /// with no entry is logged and left out, and later ProductsByPrice[tier] lookups for it
        /// throw KeyNotFoundException.
        /// </summary>
        public void Init()
        {
            ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

            var priceTiers = Enum.GetValues(typeof(PriceTier));

            foreach (PriceTier tier in priceTiers)
            {
                string productId;
                if (GDConsts.ProductsByPrice.TryGetValue(tier, out productId))
                {
                    //// Add Defined Products to universal builder
                    builder.AddProduct(productId, ProductType.Consumable);
                }
                else
                {
                    Debug.LogError(string.Format("IAP Service can't get product by price tier: {0} :70", tier));
                }
            }

            // Asynchronous: the outcome comes back through OnInitialized or OnInitializeFailed on
            // this instance.
            UnityPurchasing.Initialize(this, builder);
        }

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            Debug.Log("IAP service successfully initialized!");
            this._controller = controller;
            this._extensions = extensions;

            // Until this runs _controller is null, so the metadata and purchase methods need
            // initialization to have completed.
            this.NotifyPurchaseInitialized();
        }

        /// <summary>
        /// Listeners are fired only from OnInitialized, so one added after initialization has
        /// completed is not called by this class. The registration is tied to the intersection of
        /// the game's Lifetime and the caller's.
        /// </summary>
        public void ListenPurchaseInitialized(Lifetime lifetime, Action action)
        {
            Lifetime intersection = Lifetimes.CreateIntersection(Flibustiers.Client.Assets.System.Core.Game.Lifetime, lifetime).Lifetime;
            LifetimeUtls.Add(this._purchaseInitializedListeners, intersection, action);
        }

        private void NotifyPurchaseInitialized()
        {
            foreach (Action listener in this._purchaseInitializedListeners)
            {
                // Copied so that each lambda captures its own listener.
                Action listener1 = listener;

                // Each listener runs inside Catch.Error, which is given a message template for
                // exceptions.
                Catch.Error(()
                                =>
                                    {
                                        listener1();
                                    }, "Exception while firing event IAPService->NotifyPurchaseInitialized: {0}");
            }
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            Debug.Log("IAP service failed to initialize!");

            // Any other failure reason only gets the generic log line above.
            switch (error)
            {
                case InitializationFailureReason.AppNotKnown:
                    Debug.LogError("Is your App correctly uploaded on the relevant publisher console?");
                    break;
                case InitializationFailureReason.PurchasingUnavailable:
                    Debug.Log("Billing disabled!");
                    break;
                case InitializationFailureReason.NoProductsAvailable:
                    Debug.Log("No products available for purchase!");
                    break;
            }
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
            if (this._purchasingCookie != null)
            {
                this._purchasingCookie.Dispose();
                this._purchasingCookie = null;
            }

            if (IsDebug)
            {
                Debug.Log("Full receipt: " + e.purchasedProduct.receipt);
            }

            // The receipt is nested JSON: the outer Payload is itself JSON, and its json field is
            // a third JSON string that holds purchaseToken. JsonUtility maps fields by name, so
            // the nested class field names must match these keys.
            var fullReceipt = JsonUtility.FromJson<FullReceipt>(e.purchasedProduct.receipt);

            var payload = fullReceipt.Payload;
            var payloadJson = JsonUtility.FromJson<PayloadJson>(payload);
            // If the innermost JSON yields no object, the ticket sent is an empty string.
            string _currentPurchaseTocken = JsonUtility.FromJson<Payload>(payloadJson.json) != null ? JsonUtility.FromJson<Payload>(payloadJson.json).purchaseToken : string.Empty;

            // The store-specific id, not definition.id, is what the server validates.
            string productId = e.purchasedProduct.definition.storeSpecificId;

            if (IsDebug)
            {
                Debug.Log("Receipt: " + e.purchasedProduct.receipt);
                Debug.Log("ProductId: " + e.purchasedProduct.definition.id);
                Debug.Log("PurchaseToken:" + _currentPurchaseTocken);
            }

            var purchaseValidationRequest = new PurchaseValidationRequest
            {
                ProductId = productId,
                PurchaseTicket = _currentPurchaseTocken,
                StoreKind = (int)this._currentStore
            };

            // Returning Pending keeps the transaction open in Unity IAP until
            // ConfirmPendingPurchase is called in OnProductValidated. An unconfirmed purchase is
            // delivered to ProcessPurchase again on a later initialization.
            Rpc.ValidateCapturedProduct(purchaseValidationRequest).Then(r => this.OnProductValidated(r, e));
            return PurchaseProcessingResult.Pending;
        }

        private void OnProductValidated(BoolAck validation, PurchaseEventArgs e)
        {
            if (validation.Result)
            {
                Debug.Log(string.Format("Validation succeeded. Purchased product: {0}", e.purchasedProduct.definition.id));
                // Confirming closes the store transaction so it is not delivered again.
                this._controller.ConfirmPendingPurchase(e.purchasedProduct);

                if (this._successAction != null)
                {
                    this._successAction(e);
                }

                if (validation.Result)
                {
                    AnalyticsContext.LogIAPValidationSuccessEvent(e.purchasedProduct.definition.storeSpecificId);
                }
            }
            else if (validation.ErrorMessageId == ErrorMessageId.ProductAlreadyConsumed
                     || validation.ErrorMessageId == ErrorMessageId.ProductPurchaseValidationProductWasNeverPaid)
            {
                // Confirms pending purchase if we have  ProductPurchaseValidationProductAlreadyPurchased or ProductPurchaseValidationProductWasNeverPaid error: 
                this._controller.ConfirmPendingPurchase(e.purchasedProduct);

                // The purchase is closed, but the caller is told it failed, with SignatureInvalid
                // for both server error ids.
                Debug.LogError(string.Format("Validation failed but consumed. Error message id: {0}", validation.ErrorMessageId));
                if (this._failAction != null)
                {
                    this._failAction(e.purchasedProduct, PurchaseFailureReason.SignatureInvalid);
                }
            }
            else
            {
                // Not confirmed here, so the purchase stays pending and can reach ProcessPurchase
                // again; the caller sees PaymentDeclined.
                Debug.LogError(string.Format("Validation failed. Error message id: {0}", validation.ErrorMessageId));
                if (this._failAction != null)
                {
                    this._failAction(e.purchasedProduct, PurchaseFailureReason.PaymentDeclined);
                }
            }
        }

        public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
        {
            // The cookie is released on failure here, just as it is in ProcessPurchase.
            if (this._purchasingCookie != null)
            {
                this._purchasingCookie.Dispose();
                this._purchasingCookie = null;
            }

            if (this._failAction != null)
            {
                this._failAction(i, p);
            }
        }

        public ProductMetadata GetProductMetadata(BankOffer bankOffer)
        {
            // A null offer returns null after logging; otherwise the offer's own
            // GetProductMetadata resolves it from _controller.
            if (bankOffer == null)
            {
                Debug.LogError("Try to get ProductMetadata from null offer");
                return null;
            }

            return bankOffer.GetProductMetadata(this._controller);
        }

        public ProductMetadata GetProductMetadata(PriceTier priceTier)
        {
            // Needs initialization to be done and the tier to be present in ProductsByPrice; the
            // indexer throws KeyNotFoundException for a missing tier.
            string productId = GDConsts.ProductsByPrice[priceTier];
            return this._controller.products.WithID(productId).metadata;
        }

        public void PurchaseProduct(BankOffer bankOffer, Action<PurchaseEventArgs> successAction, Action<Product, PurchaseFailureReason> failAction = null)
        {
            // Same precondition as GetProductMetadata(PriceTier): the tier must be in
            // ProductsByPrice and _controller must be set.
            string productId = GDConsts.ProductsByPrice[bankOffer.PriceTier];
            Product product = this._controller.products.WithID(productId);

            this.PurchaseProduct(bankOffer, product, successAction, failAction);
        }

        private void PurchaseProduct(BankOffer offer, Product product, Action<PurchaseEventArgs> successAction, Action<Product, PurchaseFailureReason> failAction = null)
        {
            Debug.Log(
                "Trying to buy: offerId - " + offer.OfferId + " with productId - " + GDConsts.ProductsByPrice[offer.PriceTier] +
                " is availableToPurchase - " + (product != null && product.availableToPurchase));
            // A null or unavailable product is reported to failAction as ProductUnavailable
            // without contacting the store, so failAction may receive a null product.
            if (product != null && product.availableToPurchase)
            {
                this.Purchase(product, offer, successAction, failAction);
            }
            else
            {
                if (failAction != null)
                {
                    failAction(product, PurchaseFailureReason.ProductUnavailable);
                }
            }
        }

        private void Purchase(Product product, BankOffer offer, Action<PurchaseEventArgs> successAction, Action<Product, PurchaseFailureReason> failAction = null)
        {
            this._successAction = successAction;
            this._failAction = failAction;

            // Held until the store answers through ProcessPurchase or OnPurchaseFailed.
            this._purchasingCookie = Root.DoNotReloadOnAppPauseCookie();

            // The offer's UniqueOfferId is passed as the purchase's developer payload string.
            this._controller.InitiatePurchase(product, offer.UniqueOfferId.ToString());
        }

        /// <summary>
        /// Outer receipt object; only Payload is read.
        /// </summary>
        [Serializable]
        private class FullReceipt
        {
            public string Store;
            public string TransactionID;
            public string Payload;
        }

        /// <summary>
        /// Middle layer of the receipt; its json field holds the text parsed as Payload.
        /// </summary>
        [Serializable]
        public class PayloadJson
        {
            public string json;
        }

        /// <summary>
        /// Innermost purchase data; only purchaseToken is read in this class.
        /// </summary>
        [Serializable]
        public class Payload
        {
            public string json;
            public string packageName;
            public string productId;
            public long purchaseTime;
            public int purchaseState;
            public string developerPayload;
            public string purchaseToken;
        }
    }
}
