/*
 * Fills the bank's daily-offers tab. On activation it creates one item per daily offer, sorted by
 * price tier, and rebuilds them when the manager reports daily-offer changes; other bank-offer
 * changes only rebind. A click on a paid item runs PurchaseOffer, which asks the server to capture
 * the product and starts the store purchase only if the server accepts. The success and failure
 * handlers clear IsPurchasing and log; success also goes to analytics, and failure may show an
 * error popup. The tab also exposes special-offer timer state and a notification count for a free
 * daily offer.
 */
using Binding;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts.Analytics;
using Flibustiers.Client.System.Scripts.IAP;
using I2.Loc;
using BelneVo.Flibustiers.Client.Api;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.GD;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;

public class BankDailyOffersTab : ATab
{
    [SerializeField]
    private Transform _container;

    [SerializeField]
    private BankDailyOfferItem _itemPrefab;

    [Bindable]
    private bool IsPurchasing { get; set; }

    [Bindable]
    private bool HasSpecialOffer => Game.State.BankOffersManager.HasSpecialOffers;

    [Bindable]
    private string SpecialOfferTimer
    {
        get
        {
            var specialOffers = Game.State.BankOffersManager.GetSpecialOffers();
            // The count check and the FirstOrDefault null check guard against an empty list or a
            // null first entry before First() is called below.
            var hasSpecialOffers = specialOffers.Count > 0 && specialOffers.FirstOrDefault() != null;

            // EndTimeUtc is read as ticks. Reading this timer calls UpdateAllOffers once the first
            // special offer's end time has passed, so each rebind while the offer is expired
            // triggers the refresh.
            if (hasSpecialOffers && new DateTime(specialOffers.First().EndTimeUtc, DateTimeKind.Utc).ToLocalTime() <= DateTimeOffset.UtcNow)
            {
                Game.State.BankOffersManager.UpdateAllOffers();
            }

            return hasSpecialOffers ? specialOffers.First().EndTimeUtc.ToLocalUtcTimeString() : string.Empty;
        }
    }

    [Bindable]
    private bool HasSpecialOfferTimer
    {
        get
        {
            var specialOffers = Game.State.BankOffersManager.GetSpecialOffers();
            var hasSpecialOffers = specialOffers.Count > 0 && specialOffers.FirstOrDefault() != null;

            // An end time of zero means the first special offer has no timer. An empty list or a
            // null first entry still returns true.
            if (hasSpecialOffers && specialOffers.First().EndTimeUtc == 0)
            {
                return false;
            }

            return true;
        }
    }

    private System.Collections.Generic.List<BankOffer> _offers = null;
    private object _openBankData = null;

    public override void Open(object data)
    {
        // The open event is logged before base.Open runs.
        AnalyticsContext.LogOpenBankEvent(data);
        base.Open(data);
    }


    protected override void ActivateCore(object data)
    {
        _openBankData = data;
        FillItems(Game.State.BankOffersManager.GetDailyOffers());
        // Both subscriptions are tied to Lifetime. Daily-offer changes rebuild all items, while
        // other bank-offer changes only refresh the bindings.
        Game.State.BankOffersManager.ListenDailyOffersChanged(Lifetime, o => FillItems(o.Offers));
        Game.State.BankOffersManager.ListenBankOffersChanged(Lifetime, o => RebindAll());
        MakeBindReadyAndRebindAll();
    }

    private void FillItems(System.Collections.Generic.List<BankOffer> offers)
    {
        _offers = offers;
        // OrderBy is stable and follows the PriceTier enum order, so offers on the same tier keep
        // their incoming order.
        _offers = _offers.OrderBy(o => o.PriceTier).ToList();

        // Existing children are cleared first, so repeated calls from the change listener do not
        // duplicate items.
        _container.ClearChilds();
        foreach (BankOffer offer in _offers)
        {
            var item = Instantiate(_itemPrefab, _container);
            item.gameObject.SetActive(true);
            item.Init(offer);
            // The foreach variable is fresh on each iteration, so each item's callback buys its
            // own offer.
            item.OnClick = () => { PurchaseOffer(offer); };
        }
    }

    public void OnGoToSpecialOfferClick()
    {
        Game.UI.GetTab<BundleDetailTab>(WindowId.BundleDetail).Open();
    }

    public override uint GetNotificationsCount()
    {
        // This returns 1 or 0, never more, however many free offers exist.
        return (uint)(Game.State.BankOffersManager.HasFreeDailyOffer ? 1 : 0);
    }

    private void PurchaseOffer(BankOffer offer)
    {
        Debug.Log("Clicked on PurchaseButton: " + offer.OfferId);
        var productStringId = GDConsts.ProductsByPrice[offer.PriceTier];
        // The capture request pairs the store product id for the offer's tier with this offer's
        // unique id.
        var request = new CaptureProductRequest { ProductId = productStringId, UniqueOfferId = offer.UniqueOfferId };
        Game.Rpc.CaptureProduct(request).Then(result =>
        {
            if (result.Result)
            {
                // The purchasing flag is raised only after the server accepts the capture, and the
                // change is raised by hand because the property is a plain auto-property.
                IsPurchasing = true;
                RaisePropertyChanged(nameof(IsPurchasing));
                IAPService.Instance.PurchaseProduct(offer, e => OnPurchaseSuccess(e, offer), (p, r) => OnPurchaseFailed(p, r, offer));
            }
            else
            {
                // The popup text key is built from the server's error id, as in "FailReason_"
                // followed by ErrorMessageId.
                Game.UI.OpenPopup(PopupId.OkDialogPopUp, new OkContent.Data() { Content = ScriptLocalization.Get("FailReason_" + result.ErrorMessageId) });
            }
        });
    }

    private void OnPurchaseSuccess(PurchaseEventArgs e, BankOffer offer)
    {
        IsPurchasing = false;
        RaisePropertyChanged(nameof(IsPurchasing));
        Debug.Log("Item with offerId: " + offer.OfferId + " - purchase success");
        // For example, multiplier 2 on Tier1 gives the source "daily_2_Tier1".
        var source = "daily" + "_" + offer.Multiplier + "_" + offer.PriceTier;
        Game.State.BankOffersManager.LogIAPSuccessToAnalytics(e, offer, source);
    }

    private void OnPurchaseFailed(Product product, PurchaseFailureReason reason, BankOffer offer)
    {
        IsPurchasing = false;
        RaisePropertyChanged(nameof(IsPurchasing));
        Debug.Log(string.Format("Purchasing offer with id {0} failed. Reason: {1}", offer.OfferId, reason));

        // A user cancellation closes quietly. Any other reason shows a popup keyed by
        // "FailReason_" plus the enum name.
        if (reason == PurchaseFailureReason.UserCancelled)
        {
            return;
        }

        Game.UI.OpenPopup(PopupId.OkDialogPopUp, new OkContent.Data() { Content = ScriptLocalization.Get("FailReason_" + reason) });
    }
}
