/*
 * Displays one bank offer. Init stores the offer and an optional price-kind number, fetches store
 * metadata for the current and before-discount price tiers, fills the optional bundle panel and
 * rebinds. Most bound properties read _item without a null check, so Init has to run before any
 * binding. Image properties build sprite names from offer fields. Click passes the offer to
 * OnClick, PurchaseItem goes through the bank offers manager, and the loot list opens a detail
 * popup only when the offer has items.
 */
using System;
using System.IO;
using Binding;
using Flibustiers.Client.Assets.System.Core.Extensions;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts;
using Flibustiers.Client.System.Scripts.IAP;
using BelneVo.Flibustiers.Common.Api;
using I2.Loc;
using UnityEngine;
using UnityEngine.Purchasing;
using ItemIdEx = Flibustiers.Client.System.Core.Extensions.ItemIdEx;

namespace Flibustiers.Client.System.Scripts.Components.GUI.Tabs
{
    using Core = global::Flibustiers.Client.Assets.System.Core;

    /// <summary>
    ///     View for cash bundles.
    /// </summary>
    public class BundleOfferView : APropertyBindableBehaviour
    {
        [SerializeField]
        private BankBundleContentPanel _bundePanel;

        private BankOffer _item;
        private int _priceKind;
        private ProductMetadata _metaData;
        private ProductMetadata _beforeDiscountMetaData;
        [Bindable(ReturnType = typeof(BankBundleType2))]
        public Enum BundleType
        {
            get
            {
                return _item.BundleType2;
            }
        }

        [Bindable]
        private AsyncSprite RibbonImage
        {
            get
            {
                // MultiplierWeight is clamped to 2..9, so the ribbon index runs 1..8. A weight of
                // 0 gives BankRibbon1 and a weight of 12 gives BankRibbon8.
                var ribbonIndex = Mathf.Clamp(_item.MultiplierWeight, 2, 9) - 1;
                return IconPreloader.LoadExternalSprite(Path.GetFileName("BankRibbon" + ribbonIndex).ToUnderscore());
            }
        }

        [Bindable]
        private AsyncSprite BundleSmallImage
        {
            get
            {
                // Counts the preloaded images whose names start with the bundle type in underscore
                // form and end in a digit, which are the numbered art variants for this type.
                var artVariantCount = IconPreloader.GetImageCountWithPredicate(
                    p => p.Name.StartsWith(_item.BundleType2.ToString().ToUnderscore()) && int.TryParse(p.Name[p.Name.Length - 1].ToString(), out _));
                // Price tiers are split into bands of width floor(tierCount/variants)+1. With 20
                // tiers and 3 variants the width is 7: tiers 0..6 use art 1, 7..13 use art 2 and
                // 14 or higher use art 3. With 0 variants the width is infinite and every tier
                // uses art 1.
                var tierBandWidth = Math.Floor(Enum.GetValues(typeof(PriceTier)).Length*1f/artVariantCount) + 1;
                // The before-discount tier is used, so a discounted offer keeps the art of its
                // original tier.
                var artIndex = Math.Floor((int)_item.PriceTierBeforeDiscount / tierBandWidth) + 1;
                // artIndex is a whole-number double, so ToString gives digits with no decimals,
                // such as the type name followed by "2".
                return IconPreloader.LoadExternalSprite(Path.GetFileName((_item.BundleType2 + artIndex.ToString()).ToUnderscore()));
            }
        }

        [Bindable]
        private AsyncSprite SecondBuilderIcon
        {
            get
            {
                ItemId id;
                if (_item.Items.GetSecondBuilderOrResearcherID(out id))
                {
                    // The icon name ends with the localized number of the second builder or
                    // researcher item.
                    return IconPreloader.LoadExternalSprite("second_build_for_bank_icon_" + ItemIdEx.GetLocalizedNumber(id, true));
                }

                return null;
            }
        }

        [Bindable]
        private string TriggerActionDescription
        {
            get
            {
                return _item.GetTriggerActionDescription();
            }
        }

        [Bindable]
        private string TriggerActionTitle
        {
            get
            {
                return _item.GetTriggerActionTitle();
            }
        }

        [Bindable]
        private bool HasSecondBuilder
        {
            get
            {
                ItemId id;
                return _item.Items.GetSecondBuilderOrResearcherID(out id);
            }
        }

        [Bindable]
        private bool IsTimeLimited
        {
            get
            {
                // An EndTimeUtc of 0 marks an offer with no time limit.
                return _item.EndTimeUtc != 0;
            }
        }

        [Bindable]
        private AsyncSprite BackgroundImage
        {
            get
            {
                return _item.LoadIcon();
            }
        }

        [Bindable]
        private string TimeLimit
        {
            get
            {
                return _item.EndTimeUtc.ToString(); 
            }
        }

        [Bindable]
        private string TotalGoldAmount
        {
            get
            {
                // Shows pack gold plus free gold. For example 1000 pack gold and 250 free gold
                // gives 1250 before formatting.
                return (_item.GoldPackGold + _item.FreeGold).ToCommaString();
            }
        }

        [Bindable]
        private string GoldAmount
        {
            get
            {
                return _item.GoldPackGold.ToCommaString();
            }
        }

        [Bindable]
        private string FreeGold
        {
            get
            {
                return _item.FreeGold.ToCommaString();
            }
        }

        [Bindable]
        private AsyncSprite GoldPackImage
        {
            get
            {
                return _item.LoadCrystalsPackIcon();
            }
        }

        [Bindable]
        private AsyncPrefab GoldPackPrefab
        {
            get
            {
                return _item.LoadCrystalsPackPrefabs();
            }
        }

        [Bindable]
        private bool ShowTriggeredGoldAmount
        {
            get
            {
                return _item != null && _item.TriggeredOfferType == TriggeredOfferType.Gold;
            }
        }

        [Bindable]
        private string EstimatedPriceInGold
        {
            get
            {
                return _item.EstimatedPriceInGold.ToCommaString();
            }
        }

        [Bindable]
        private string EstimatedProfitPercents
        {
            get
            {
                return _item.EstimatedProfitPercents.ToCommaString() + "%";
            }
        }

        [Bindable]
        private string CurrentOfferTimeLeftText
        {
            get
            {
                return _item != null ? _item.EndTimeUtc.ToLocalUtcTimeString() : string.Empty;
            }
        }

        [Bindable]
        private string CurrentOfferTitleText
        {
            get
            {
                // A non-zero price kind is added after the title, so kind 2 gives "<title> 2".
                // Kind 0 shows the title alone.
                return _priceKind == 0 ? _item.GetLocalizedTitle() : string.Format("{0} {1}", _item.GetLocalizedTitle(), _priceKind);
            }
        }

        [Bindable]
        private string CurrentOfferPriceText
        {
            get
            {
                // In the editor the raw price tier name is shown. On a device the localized store
                // price is shown only when metadata was found; otherwise the text is empty.
                return Application.isEditor ? _item.PriceTier.ToString() : IsPriceAvailable ? ItemMetadata.localizedPriceString : string.Empty;
            }
        }

        [Bindable]
        private string CurrentOfferPriceBeforeDiscountText
        {
            get
            {
                // The before-discount price follows the same rule but checks its own metadata
                // field.
                return Application.isEditor ? _item.PriceTierBeforeDiscount.ToString() : _beforeDiscountMetaData != null ?_beforeDiscountMetaData.localizedPriceString : string.Empty;
            }
        }

        [Bindable]
        private bool IsPriceAvailable
        {
            get
            {
                return ItemMetadata != null;
            }
        }

        [Bindable]
        private bool IsLootResizable
        {
            get
            {
                // Every read of this property forces a canvas update before checking for items.
                Canvas.ForceUpdateCanvases();
                return _item.Items != null && _item.Items.Items.Count > 0;
            }
        }

        [Bindable]
        private bool IsLootPresent
        {
            get
            {
                // Unlike IsLootResizable, this also checks that the inner item list is not null.
                return _item.Items != null && _item.Items.Items != null && _item.Items.Items.Count != 0;
            }
        }

        [Bindable]
        private bool IsLootOpened { get; set; }

        [Bindable]
        private bool IsHightlighted
        {
            get
            {
                return _item.IsHighlighted;
            }
        }

        private ProductMetadata ItemMetadata
        {
            get
            {
                // Metadata counts as absent until an offer has been set.
                return _item != null ? _metaData : null;
            }
        }

        public void Init(BankOffer item, int priceTier = 0)
        {
            _item = item;
            _priceKind = priceTier;
            // The first lookup is for the offer itself. The second is keyed by the before-discount
            // price tier and feeds the before-discount price text.
            _metaData = IAPService.Instance.GetProductMetadata(_item);
            _beforeDiscountMetaData = IAPService.Instance.GetProductMetadata(_item.PriceTierBeforeDiscount);
            if (_bundePanel != null)
            {
                // The bundle panel is optional in the prefab and is filled only when assigned.
                _bundePanel.Initialize(_item.Items);
            }
            // Rebinding after all fields are set makes every bound property read the new offer.
            MakeBindReadyAndRebindAll();
        }

        public Action<BankOffer> OnClick { get; set; }

        public Action RefreshContent { get; set; }

        public void Click()
        {
            // With no OnClick handler assigned, the click does nothing.
            if (OnClick != null)
            {
                OnClick(_item);
            }
        }

        public void PurchaseItem()
        {
            Core.Game.State.BankOffersManager.PurchaseOffer(_item);
        }

        public void OpenLootList()
        {
            // The detail popup opens only for an offer with at least one item and receives the
            // offer as its data.
            if (_item.Items.Items.Count != 0)
            {
                Core.Game.UI.OpenPopup(PopupId.BankOfferDetailPopup, _item);
            }
        }
    }
}
