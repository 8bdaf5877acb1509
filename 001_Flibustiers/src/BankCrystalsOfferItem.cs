/*
 * Binds one crystal pack offer to its widget. Init stores the BankOffer and rebinds, and each
 * [Bindable] property then computes its value from that offer at bind time. Icons come from
 * IconPreloader, labels come from I2 localization, and the price comes from IAPService product
 * metadata. Click forwards to the OnClick callback that the owning tab assigns.
 */
using System;
using Binding;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Core.Extensions;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts.IAP;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using UnityEngine.Purchasing;

public class BankCrystalsOfferItem : APropertyBindableBehaviour
{
    private BankOffer _offer;
    [SerializeField] private GameObject _crystalsPreview;
    
    [Bindable]
    private AsyncSprite MainImage
    {
        get => Flibustiers.Client.System.Scripts.IconPreloader.LoadIcon(_offer);
    }

    [Bindable]
    private AsyncSprite SecondBuilderIcon
    {
        get
        {
            // Returns null when there is no offer, when its items hold no second builder or
            // researcher, or when Game.Data has no booster for that id. Otherwise it loads a
            // sprite whose name ends with the booster's TimeStr.
            if (_offer != null && _offer.Items.GetSecondBuilderOrResearcherID(out var itemID))
            {
                var booster = Game.Data.GetBooster(itemID.Str);
                if (booster == null)
                {
                    return null;
                }
                else
                {
                    return Flibustiers.Client.System.Scripts.IconPreloader.LoadExternalSprite("second_build_for_bank_icon_" + booster.TimeStr);
                }
            }
            else
            {
                return null;
            }
        }
    }
    
    [Bindable]
    private string OfferName
    {
        get
        {
            // Platform-only tiers share the label of their base tier. Tier5 has no variant, and
            // any unlisted tier falls back to the pack 6 label.
            switch (_offer.PriceTier)
            {
                case PriceTier.Tier1:
                case PriceTier.Tier1_AndroidOnly:
                    return I2.Loc.ScriptLocalization.BankCrystalsPack1;
                case PriceTier.Tier2:
                case PriceTier.Tier2_AndroidOnly:
                    return I2.Loc.ScriptLocalization.BankCrystalsPack2;
                case PriceTier.Tier3:
                case PriceTier.Tier3_IOSOnly:
                    return I2.Loc.ScriptLocalization.BankCrystalsPack3;
                case PriceTier.Tier4:
                case PriceTier.Tier4_IOSOnly:
                    return I2.Loc.ScriptLocalization.BankCrystalsPack4;
                case PriceTier.Tier5:
                    return I2.Loc.ScriptLocalization.BankCrystalsPack5;
                case PriceTier.Tier6:
                case PriceTier.Tier6_IOSOnly:
                    return I2.Loc.ScriptLocalization.BankCrystalsPack6;
                default:
                    return I2.Loc.ScriptLocalization.BankCrystalsPack6;
            }
        }
    }

    [Bindable]
    private AsyncSprite CrystalsImage
    {
        get => Flibustiers.Client.System.Scripts.IconPreloader.LoadCrystalsPackIcon(_offer);
    }

    [Bindable]
    private AsyncPrefab CrystalsPrefab
    {
        get => Flibustiers.Client.System.Scripts.IconPreloader.LoadCrystalsPackPrefabs(_offer);
    }

    [Bindable]
    private string CrystalsText
    {
        // For a first-time gold bundle, the base amount is one third of GoldPackGold.
        // ExtraCrystalsText shows the other two thirds, so 3000 becomes 1000 plus +2000.
        get => (
            _offer.FirstTimeGoldBundle ?
                _offer.GoldPackGold / 3 :
                _offer.GoldPackGold
            ).ToCommaString();
    }

    [Bindable]
    private string ExtraCrystalsText
    {
        get => "+" + (
            _offer.FirstTimeGoldBundle ?
                _offer.GoldPackGold * 2 / 3 :
                _offer.FreeGold
            ).ToCommaString();
    }
    
    [Bindable]
    private string SecondBuilderText
    {
        get
        {
            if (_offer.Items.GetSecondBuilderOrResearcherID(out ItemId itemID))
            {
                // Puts the localized number of the found item id into the localized second-worker
                // template.
                return string.Format(I2.Loc.ScriptLocalization.BankCrystalsSecondWorker, I2.Loc.ScriptLocalization.Get(itemID.GetLocalizedNumber()));
            }
            else
            {
                return string.Empty;
            }
        }
    }

    [Bindable]
    private string CurrentOfferPriceText
    {
        // In the editor, the price tier name is shown instead of a store price. On devices, the
        // text is empty until the store returns metadata for the offer.
        get => Application.isEditor ? _offer.PriceTier.ToString() : IsPriceAvailable ? ItemMetadata.localizedPriceString : string.Empty;
    }
    
    [Bindable]
    private bool IsPriceAvailable
    {
        get => ItemMetadata != null;
    }
    
    private ProductMetadata ItemMetadata
    {
        get
        {
            // IAPService is queried again on every read, so both the price text and
            // IsPriceAvailable reflect the store's current metadata.
            return _offer != null ? IAPService.Instance.GetProductMetadata(_offer) : null;
        }
    }

    public Action OnClick { get; set; }

    public void Init(BankOffer offer)
    {
        _offer = offer;
        _crystalsPreview.SetActive(true);
        // _offer must be assigned before rebinding, because every bindable getter reads it.
        MakeBindReadyAndRebindAll();
    }

    public void Click()
    {
        OnClick?.Invoke();
    }
}
