/*
 * Runs the bank tab that sells crystal packs. It lists the packs sorted by price tier and shows
 * the free daily crystals offer apart from them, with a 3D chest scene rendered through a
 * RenderTexture into a RawImage. ActivateCore fills the list and subscribes to offer changes for
 * the tab's Lifetime. The binding framework then pulls the [Bindable] properties, and HasFreeOffer
 * builds the chest view as a side effect when it is read. A paid purchase goes first through a
 * server capture RPC and then through IAPService, with IsPurchasing raised for the duration. The
 * free daily offer is claimed through a separate RPC that animates the chest away.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Core.Extensions;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Scripts.Analytics;
using Flibustiers.Client.System.Scripts.Extensions;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.GD;
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using UnityEngine.Analytics;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;
using Binding;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts.IAP;

public class BankCrystalsTab : ATab
{
    [SerializeField] private GameObject _chestScenePrefab;
    
    [SerializeField] private RawImage _rawImage;

    [SerializeField] private Transform _container;

    [SerializeField] private BankCrystalsOfferItem _itemPrefab;

    /// <summary>
    /// Paid offers sorted by PriceTier, with the daily offer removed.
    /// </summary>
    private List<BankOffer> _offers;

    /// <summary>
    /// First offer of type DailyCrystals from the latest fill, or null when there is none.
    /// </summary>
    private BankOffer _dailyOffer;
    
    [Bindable]
    private bool IsPurchasing { get; set; }

    [Bindable]
    private bool HasFreeOffer
    {
        // Each read that returns true also creates the chest scene if needed and allocates a fresh
        // render texture, so every rebind resizes the texture to the current RawImage rectangle.
        get
        {
            bool hasFreeOffer = _dailyOffer != null && _dailyOffer.AvailiableToPurchase;
            if (hasFreeOffer)
            {
                InitTableRoomRenderTexture();
            }
            return hasFreeOffer;
        }
    }
    
    [Bindable]
    private bool FreeOfferButtonIsActive
    {
        get => _dailyOffer != null && _dailyOffer.AvailiableToPurchase;
    }
    
    [Bindable]
    private string FreeOfferName
    {
        get => _dailyOffer != null ? _dailyOffer.GetLocalizedTitle() : String.Empty;
    }

    [Bindable]
    private string SpecialOfferTimer
    {
        get
        {
            // Only the first special offer drives the timer.
            var toppingBundleOffers = Game.State.BankOffersManager.GetSpecialOffers();
            var hasTimer = toppingBundleOffers.Count != 0 && toppingBundleOffers.FirstOrDefault() != null;
            if (hasTimer)
            {
                // EndTimeUtc is read as UTC ticks. Once that moment has passed, the manager is
                // asked to refresh all offers, but the string below is still built from the list
                // fetched here.
                if (new DateTime(toppingBundleOffers.First().EndTimeUtc, DateTimeKind.Utc).ToLocalTime() <= DateTimeOffset.UtcNow)
                {
                    Game.State.BankOffersManager.UpdateAllOffers();
                }

            }
            return hasTimer ? toppingBundleOffers.First().EndTimeUtc.ToLocalUtcTimeString() : string.Empty;
        }
    }

    [Bindable]
    private bool HasSpecialOfferTimer
    {
        get
        {
            var toppingBundleOffers = Game.State.BankOffersManager.GetSpecialOffers();
            var hasTimer = toppingBundleOffers.Count != 0 && toppingBundleOffers.FirstOrDefault() != null;
            // False only when a first special offer exists with EndTimeUtc equal to 0. With no
            // special offers it returns true.
            return !(hasTimer && toppingBundleOffers.First().EndTimeUtc == 0);
        }
    }

    private DailyOfferChestController _chestController;

    private RenderTexture _chestRenderTexture;

    private LifetimeDefinition _scrollLifetimeDefinition;
    
    protected override void OnEnable()
    {
        base.OnEnable();

        if (_scrollLifetimeDefinition != null)
        {
            _scrollLifetimeDefinition.Terminate();
            _scrollLifetimeDefinition = null;
        }
        // The FPS registration lasts until OnDisable or the next enable terminates this lifetime,
        // or until Game.Lifetime ends.
        _scrollLifetimeDefinition = Lifetimes.Define(Game.Lifetime);
        Game.FpsManager.RegisterTransformChange(_scrollLifetimeDefinition.Lifetime, _container);
    }

    private void OnDisable()
    {
        if (_scrollLifetimeDefinition != null)
        {
            _scrollLifetimeDefinition.Terminate();
            _scrollLifetimeDefinition = null;
        }
    }

    public override void Open(object data)
    {
        // The analytics event is logged before base.Open, so it receives the raw open data.
        AnalyticsContext.LogOpenBankEvent(data);
        base.Open(data);
    }

    private object _openBankData;
    
    protected override void ActivateCore(object data)
    {
        _openBankData = data;
        // Builds the list once from the current offers. The listeners below, bound to the tab's
        // Lifetime, rebuild it when crystal offers change and rebind when any bank offer changes.
        FillItems(Game.State.BankOffersManager.GetCrystalsOffers());
        Game.State.BankOffersManager.ListenCrystalsOffersChanged(Lifetime, o => FillItems(o.Offers));
        Game.State.BankOffersManager.ListenBankOffersChanged(Lifetime, o =>
        {
            RebindAll();
        });

        // The entry animation replays only when PopupWillShown has not cleared the flag since the
        // last activation. So coming back from a popup leaves the chest as it was, while reopening
        // the tab plays the animation again.
        if (_chestController != null && _haveToRestartChestAnimation)
        {
            _chestController.PlayEntryAnimation();
        }

        _haveToRestartChestAnimation = true;
        MakeBindReadyAndRebindAll();
    }

    public override void PopupWillShown()
    {
        _haveToRestartChestAnimation = false;
    }

    private void FillItems(List<BankOffer> offers)
    {
        _offers = offers;
        // Sorting uses the enum order of PriceTier, so platform-only tiers sort wherever they are
        // declared.
        _offers = _offers.OrderBy(o => o.PriceTier).ToList();
        _dailyOffer = _offers.FindAll(o => o.BundleType2 == BankBundleType2.DailyCrystals).FirstOrDefault();
        if (_dailyOffer != null)
        {
            // The daily offer is shown by the chest area and not as a list item.
            _offers.Remove(_dailyOffer);
        }

        // Old items are destroyed, and every paid offer gets a new widget each time the list is
        // filled.
        _container.ClearChilds();
        foreach (BankOffer offer in _offers)
        {
            BankCrystalsOfferItem item = Instantiate(_itemPrefab, _container);
            item.Init(offer);
            // foreach gives each iteration its own offer variable, so each widget's callback buys
            // its own offer.
            item.OnClick = () =>
            {
                PurchaseOffer(offer);
            };
            item.gameObject.SetActive(true);
        }
    }

    private bool _haveToRestartChestAnimation = false;
    
    public void OnGoToSpecialOfferClick()
    {
        Game.UI.GetTab<BundleDetailTab>(WindowId.BundleDetail).Open(); 
    }

    public void OpenDailyOfferLootList()
    {
        // The detail popup opens only when the daily offer contains items.
        if (_dailyOffer.Items.Items.Count != 0)
        {
            Game.UI.OpenPopup(PopupId.BankOfferDetailPopup, _dailyOffer);
        }
    }
    
    public void PurchaseDailyOffer()
    {
        Game.Rpc.ClaimFreeDailyBankOffer(_dailyOffer).Then(res =>
        {
            if (res.Result)
            {
                // Marking the offer as claimed locally makes HasFreeOffer evaluate to false after
                // the delay, so the chest is not recreated.
                _dailyOffer.AvailiableToPurchase = false;
                RaisePropertyChanged("FreeOfferButtonIsActive");
                _chestController.Play(DailyOfferChestController.AnimationState.FlyAway);
                // The chest is destroyed after the 1.0 delay given to Game.Timeline, which lets
                // the fly-away animation play first. The null check covers a chest already removed
                // by OnClose.
                Game.Timeline.AddAction(() =>
                {
                    if (_chestController != null)
                    {
                        Destroy(_chestController.gameObject);
                    }
                    _chestController = null;
                    RaisePropertyChanged("HasFreeOffer");
                }, 1.0f);
            }
            else
            {
                Game.UI.Manager.ShowError(res.ErrorMessageId);
            }
        });
    }

    private void InitTableRoomRenderTexture()
    {
        // The chest scene is instantiated once and reused until it is destroyed.
        if (_chestController == null)
        {
            _chestController =
                Instantiate(_chestScenePrefab).GetComponent<DailyOfferChestController>();
            _chestController.transform.localScale = Vector3.one;
            _chestController.Init();
        }
        
        // Each call allocates a new texture sized to the RawImage and releases the previous one.
        // A depth buffer of 24 bits is needed to render the 3D chest.
        RenderTexture texture = new RenderTexture((int)_rawImage.rectTransform.rect.width,
            (int)_rawImage.rectTransform.rect.height, 24);
        
        // The new texture is assigned to the camera and the RawImage before the old one is
        // released, so neither still points at a destroyed texture.
        _chestController.Camera.targetTexture = texture;
        _rawImage.texture = texture;

        RenderTexture previousTexture = _chestRenderTexture;
        _chestRenderTexture = texture;
        if (previousTexture != null)
        {
            previousTexture.Release();
            Destroy(previousTexture);
        }
    }
    
    private void PurchaseOffer(BankOffer offer)
    {
        Debug.Log("Clicked on PurchaseButton: " + offer.OfferId);

        string purchaseProductId;
        // Only tiers listed in GDConsts.ProductsByPrice can be bought. Other tiers just log an
        // error.
        if (GDConsts.ProductsByPrice.TryGetValue(offer.PriceTier, out purchaseProductId))
        {
            var capture = new CaptureProductRequest
            {
                ProductId = purchaseProductId,
                UniqueOfferId = offer.UniqueOfferId
            };
            
            // The server capture must succeed before the store purchase starts. On failure, the
            // popup text is the localized key FailReason_ followed by the error id.
            Game.Rpc.CaptureProduct(capture).Then(result =>
            {
                if (result.Result == false)
                {
                    Game.UI.OpenPopup(PopupId.OkDialogPopUp, new OkContent.Data {Content = ScriptLocalization.Get($"FailReason_{result.ErrorMessageId}")});
                    return;
                }
                // IsPurchasing stays true until one of the two store callbacks below clears it.
                IsPurchasing = true;
                RaisePropertyChanged("IsPurchasing");
                IAPService.Instance.PurchaseProduct(offer, (e) => OnPurchaseSuccess(e, offer),
                    (p, r) => OnPurchaseFailed(p, r, offer));
            });
        }
        else
        {
            Debug.LogError("Try to purchase offer withoud available product id");
        }
    }

    private void OnPurchaseSuccess(PurchaseEventArgs e, BankOffer offer)
    {
        IsPurchasing = false;
        RaisePropertyChanged("IsPurchasing");
        Debug.Log("Item with offerId: " + offer.OfferId + " - purchase success");
        // A multiplier of 2 at Tier3 gives the source "crystal_2_Tier3".
        var purchaseSource = $"crystal_{offer.Multiplier}_{offer.PriceTier}";
        Game.State.BankOffersManager.LogIAPSuccessToAnalytics(e, offer, purchaseSource);
    }

    private void OnPurchaseFailed(Product product, PurchaseFailureReason reason, BankOffer offer)
    {
        IsPurchasing = false;
        RaisePropertyChanged("IsPurchasing");
        Debug.Log($"Purchasing offer with id {offer.OfferId} failed. Reason: {reason}");
        // A user cancellation closes silently. Any other reason shows a localized FailReason_ key,
        // such as FailReason_PaymentDeclined.
        if (reason == PurchaseFailureReason.UserCancelled)
        {
            return;
        }
        Game.UI.OpenPopup(PopupId.OkDialogPopUp, new OkContent.Data {Content = ScriptLocalization.Get($"FailReason_{reason}")});
    }

    public override uint GetNotificationsCount()
    {
        // Returns 1 when the manager's daily offer exists and can be purchased. Otherwise it
        // returns 0, since a null offer makes the comparison false.
        return Convert.ToUInt32(Game.State.BankOffersManager.DailyOffer?.AvailiableToPurchase == true);
    }
    
    protected override void OnClose()
    {
        if (_chestController != null)
        {
            // After DestroyImmediate, Unity's null check treats the field as null, so the next
            // HasFreeOffer read builds a new chest.
            DestroyImmediate(_chestController.gameObject);
        }
        
        base.OnClose();
    }
}
