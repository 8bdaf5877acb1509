/*
 * Shows one bank offer as a bindable list item. Init stores the offer and rebinds, and each
 * [Bindable] property then works out its text, flag or icon from that offer when it is read. A
 * click on a free offer claims it directly through an RPC. A click on a paid offer goes to the
 * OnClick callback set by the owner. The price comes from IAP product metadata.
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
using UnityEngine.Purchasing;
using Flibustiers.Client.System.Scripts;
using static Flibustiers.Client.System.Scripts.IconPreloader;
using UnityEngine;

public class BankDailyOfferItem : APropertyBindableBehaviour
{
    private BankOffer _offer;

    [Bindable]
    private AsyncSprite MainImage => IconPreloader.LoadIcon(_offer);

    [Bindable]
    private string OfferName
    {
        get
        {
            // Tier1, Tier2 and Tier3 each have their own bundle name, and any other tier, Free
            // included, uses the free-offer name.
            switch (_offer.PriceTier)
            {
                case PriceTier.Tier1:
                    return ScriptLocalization.BankDailyOfferBudle1_Name;
                case PriceTier.Tier2:
                    return ScriptLocalization.BankDailyOfferBudle2_Name;
                case PriceTier.Tier3:
                    return ScriptLocalization.BankDailyOfferBudle3_Name;
                default:
                    return ScriptLocalization.BankDailyOffersFree_Name;
            }
        }
    }

    public Action OnClick { get; set; }

    /// <summary>
    /// This is the free counterpart of ShowFullInfo, so at most one of the two is true for a given
    /// offer.
    /// </summary>
    [Bindable]
    private bool ShowGetYourChest => (IsFree && IsAvailable);

    [Bindable]
    private bool ShowFullInfo => (IsAvailable && !IsFree);

    [Bindable]
    private bool IsFree => _offer.PriceTier == PriceTier.Free;

    [Bindable]
    private bool IsAvailable => _offer.AvailiableToPurchase;

    /// <summary>
    /// The displayed amount is pack gold plus bonus gold, so 1000 and 200 give 1200 before
    /// formatting.
    /// </summary>
    [Bindable]
    private string CrystalsText => (_offer.GoldPackGold + _offer.FreeGold).ToCommaString();

    [Bindable]
    private string CrystalsGiftText => string.Format(ScriptLocalization.BankDailyOfferGift, _offer.EstimatedPriceInGold.ToCommaString());

    [Bindable]
    private string WillBeAvailableText => string.Format(ScriptLocalization.BankDailyOfferChestClaimed_Text, _offer.EndTimeUtc.ToLocalUtcTimeString());

    [Bindable]
    private string CurrentOfferPriceText
    {
        get
        {
            if (_offer.PriceTier == PriceTier.Free)
            {
                return ScriptLocalization.Claim;
            }

            // In the editor the raw tier name is shown. On device the store's localized price is
            // used, or empty text while the metadata is null.
            return Application.isEditor ? _offer.PriceTier.ToString() : IsPriceAvailable ? ItemMetadata.localizedPriceString : string.Empty;
        }
    }

    /// <summary>
    /// This returns null before Init, so IsPriceAvailable reads false without querying IAPService.
    /// </summary>
    private ProductMetadata ItemMetadata => _offer != null ? IAPService.Instance.GetProductMetadata(_offer) : null;

    [Bindable]
    private bool IsPriceAvailable => ItemMetadata != null;

    public void Init(BankOffer offer)
    {
        // The offer must be assigned before rebinding, because every bindable property reads
        // _offer.
        _offer = offer;
        MakeBindReadyAndRebindAll();
    }

    public void Click()
    {
        // Free offers skip the OnClick purchase path and go straight to the claim RPC.
        if (_offer.PriceTier == PriceTier.Free)
        {
            Game.Rpc.ClaimFreeDailyBankOffer(_offer);
        }
        else
        {
            OnClick?.Invoke();
        }
    }

    public void InfoButtonClick()
    {
        // This uses the same condition as ShowFullInfo, so the detail popup opens only when the
        // full info is visible.
        if (IsAvailable && !IsFree)
        {
            Game.UI.OpenPopup(PopupId.BankOfferDetailPopup, _offer);
        }
    }
}
