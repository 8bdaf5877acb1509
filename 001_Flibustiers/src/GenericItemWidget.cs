/*
 * Drives a data-bound item tile. One of several Init overloads fills the item id, owned count,
 * apply/buy flags and gold price from an inventory entry, shop entry, slot, equipment piece or raw
 * id. It then rebinds, so the [Bindable] getters recompute names, icons, rarity and set data from
 * those fields. Every Init overload goes through Init(ItemId, ...), which resets the number usage
 * and the confirmation flag; the overloads pass withRebind false so a single rebind follows their
 * own field updates. Buy and Apply either send server RPCs or hand off to caller-supplied actions,
 * and a buy chains into an apply when auto-apply is on.
 */
using System;
using System.Linq;
using Binding;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts;
using Flibustiers.Client.System.Scripts.Analytics;
using I2.Loc;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.GD;
using BelneVo.Flibustiers.Common.Utils;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
public class GenericItemWidget : Binding.APropertyBindableBehaviour, IPointerClickHandler, ITutorialValueObject
{
    [SerializeField]
    private bool _preferSmallIcon;

    /// <summary>
    /// Invoked when the apply RPC completes in Apply; Init(InventoryItem) clears it.
    /// </summary>
    public Action OnApplyCallback;

    /// <summary>
    /// Decides which number the tile shows. Count kinds expose ItemValue and the "value xcount"
    /// notification text, Rarity kinds expose Rarity and HaveRarity, and None shows neither.
    /// </summary>
    private enum NumberUsageKind
    {
        None = 0,
        Count = 1,
        Rarity = 2
    }

    /// <summary>
    /// Raised by pointer clicks and by OnWidgetButtonClick. Init overloads remove only the most
    /// recently added handler, so earlier subscribers stay attached.
    /// </summary>
    public Action Click;
    /// <summary>
    /// Owned quantity; it drives HaveCount and CanApplyMultipleItems, and through SetCount it also
    /// decides whether apply is allowed.
    /// </summary>
    protected ulong _count;
    protected string _haveCount;
    protected bool _hideHaveCount;

    private ItemId _itemId;
    private ulong _goldPrice;

    private bool _buyVisible = false;
    private bool _canApply;

    private NumberUsageKind _numberUsage = NumberUsageKind.None;

    private bool _isNegative;
    private bool _autoApply;
    private bool _neededUserConfirm;
    private bool _isNamePreviewOpened;
    private bool _isRecommended;

    private GemId _gemId;
    private TimerId _timerId;

    [Bindable]
    public bool BuyVisible
    {
        // Buy is hidden whenever auto-apply is active and the item can already be applied. For
        // example, _autoApply true, ApplyAction set and _canApply true gives false even if
        // _buyVisible is true.
        get { return AutoApply && _canApply ? false : _buyVisible; }
        set { _buyVisible = value; }
    }

    [Bindable]
    public bool AutoApply
    {
        get
        {
            // The flag alone is not enough: auto-apply also needs either a custom ApplyAction or
            // an item kind in GDConsts.AppliableCards.
            return _autoApply && (ApplyAction != null || GDConsts.AppliableCards.Contains(_itemId.Kind));
        }
        set
        {
            _autoApply = value;
        }
    }

    [Bindable]
    public bool IsNamePreviewOpened
    {
        get { return _isNamePreviewOpened; }
        set
        {
            _isNamePreviewOpened = value;
            RaisePropertyChanged(nameof(IsNamePreviewOpened));
        }
    }

    [Bindable]
    private bool IsNegative { get { return _isNegative; } }

    [Bindable]
    protected bool ApplyVisible
    {
        // Same applicability test as AutoApply, but gated by _canApply instead of the auto-apply
        // flag.
        get { return _canApply && (ApplyAction != null || GDConsts.AppliableCards.Contains(_itemId.Kind)); }
    }

    [Bindable]
    private bool BuyOrApplyVisible
    {
        get { return _buyVisible || ApplyVisible; }
    }

    [Bindable]
    private bool HaveCountVisible
    {
        get { return !_hideHaveCount; }
    }

    [Bindable]
    private AsyncSprite ItemIcon
    {
        get { return IconPreloader.LoadIcon(_itemId, _preferSmallIcon); }
    }

    [Bindable]
    private AsyncSprite ItemCategoryIcon
    {
        get { return IconPreloader.LoadCategoryIcon(_itemId); }
    }

    [Bindable]
    private string ItemValue
    {
        get
        {
            // Only Count-kind items show a number; every other kind yields an empty string.
            if (_numberUsage != NumberUsageKind.Count)
            {
                return string.Empty;
            }

            var value = _itemId.GetLocalizedNumber(false);
            return value.Trim();
        }
    }

    [Bindable]
    private string NotificationHaveCount
    {
        get
        {
            // Count kinds combine the item's own number with the owned count as "{ItemValue}
            // x{HaveCount}"; other kinds show just the count.
            return _numberUsage == NumberUsageKind.Count ? $"{ItemValue} x{HaveCount}" : HaveCount;
        }
    }

    [Bindable]
    protected string HaveCount
    {
        // Prefixes a minus sign when the widget was initialised as negative.
        get { return (_isNegative ? "-" : string.Empty) + _count.ToCommaString(); }
    }

    [Bindable]
    private bool IsSetItem
    {
        get
        {
            // Only EquipmentElementize items are looked up for set membership; every other kind
            // reports false.
            if (_itemId.Kind != ItemKind.EquipmentElementize)
            {
                return false;
            }
            var equipmentItemDescriptor = Game.Data.GetEquipmentItemDescriptor(_itemId.CroppedId);
            var setItemDescriptor = equipmentItemDescriptor.CroppedSetId;
            return !string.IsNullOrEmpty(setItemDescriptor);
        }
    }

    [Bindable]
    private string Name
    {
        get { return _itemId.GetLocalizedName(); }
    }

    [Bindable]
    private SetDescriptor Set
    {
        get
        {
            if (_itemId.Kind != ItemKind.EquipmentElementize)
            {
                return null;
            }
            var equipmentItemDescriptor = Game.Data.GetEquipmentItemDescriptor(_itemId.CroppedId);
            var setItemDescriptor = equipmentItemDescriptor.CroppedSetId;
            // A null or empty set id means the item has no set, so null is returned instead of a
            // descriptor.
            return StringUtil.IsNullOrEmpty(setItemDescriptor) ? null : Game.Data.GetEquipmentSetDescriptor(setItemDescriptor);
        }
    }

    [Bindable]
    private string SetName
    {
        // Without a set, falls back to the item's own localized rarity name.
        get { return Set == null ? _itemId.GetLocalizedRarity() : new ItemId(Set.CroppedId).GetLocalizedName(); }
    }

    [Bindable(ReturnType = typeof(ItemRarityKind))]
    private Enum SetRarity
    {
        get
        {
            ItemRarityKind rarity;
            // With no set, this casts the number of ItemRarityKind members to the enum; otherwise
            // the set's Tier becomes the rarity.
            rarity = Set == null ? (ItemRarityKind)System.Enum.GetValues(typeof(ItemRarityKind)).Length : (ItemRarityKind)Set.Tier;
            return rarity;
        }
    }

    [Bindable]
    private string RarityName
    {
        get { return _itemId.GetLocalizedRarity(); }
    }

    [Bindable]
    private string Description
    {
        get { return _itemId.GetLocalizedDescription(); }
    }

    [Bindable]
    private string SetDescription
    {
        // The localization key is the string form of Set plus "_Desc"; non-EquipmentElementize
        // kinds return null.
        get { return _itemId.Kind != ItemKind.EquipmentElementize ? null : ScriptLocalization.Get($"{Set}_Desc"); }
    }

    [Bindable]
    private string BuyPrice
    {
        get { return _goldPrice.ToCommaString(); }
    }

    [Bindable]
    private bool HaveRarity
    {
        get { return _numberUsage == NumberUsageKind.Rarity; }
    }

    [Bindable]
    private ItemRarityKind Rarity
    {
        // Items not classified as Rarity report Common regardless of their own rarity.
        get { return _numberUsage == NumberUsageKind.Rarity ? _itemId.Rarity : ItemRarityKind.Common; }
    }

    [Bindable(ReturnType = typeof(ItemKind))]
    private Enum CurrentItemKind { get { return _itemId.Kind; } }

    [Bindable(ReturnType = typeof(ItemRarityKind))]
    [BindableDesc("Deprecated", true)]
    private Enum ItemRarity
    {
        get { return Rarity; }
    }

    [Bindable]
    private bool IsSetItemAbsentInInventory
    {
        get
        {
            // True only for an EquipmentElementize item that is absent from the inventory while
            // the inventory reports it as part of a set.
            return _itemId.Kind != ItemKind.EquipmentElementize ?
                false : !Game.State.Inventory.IsItemPresentInInventory(_itemId.CroppedId) && Game.State.Inventory.IsItemInSet(_itemId.CroppedId);
        }
    }

    [Bindable]
    private string RewardCount
    {
        // Reads the number stored in the item id, not _count.
        get { return _itemId.Number.ToResourceString(false); }
    }

    [Bindable]
    private bool ShowRecommendedFrame
    {
        get { return _isRecommended; }
    }

    [Bindable]
    private bool ShowHoldButtonHint
    {
        get { return CanApplyMultipleItems(); }
    }

    public string ShopItemId { get; private set; }

    public Action<ItemId> ApplyAction { get; set; }
    public Action<ItemId> BuyAction { get; set; }
    public Action<ItemId> BuyAndApplyAction { get; set; }

    public GemId GemId
    {
        get { return _gemId; }
        set { _gemId = value; }
    }

    /// <summary>
    /// _count narrowed to int for the apply-multiple popup.
    /// </summary>
    private int Count
    {
        get { return (int)_count; }
    }

    /// <summary>
    /// Base initialiser. It classifies the kind but leaves count, price and the buy/apply flags
    /// untouched, so callers set those afterwards. Pass withRebind false to batch further updates
    /// before one rebind.
    /// </summary>
    public void Init(ItemId itemId, bool isNegative = false, bool withRebind = true)
    {
        _isNegative = isNegative;
        _itemId = itemId;
        // Reset first so that a kind in neither list below ends up as None rather than keeping the
        // previous item's usage.
        _numberUsage = NumberUsageKind.None;
        switch (_itemId.Kind)
        {
            case ItemKind.Heal:
            case ItemKind.Cards:
            case ItemKind.Bombs:
            case ItemKind.Torpedoes:
            case ItemKind.CMin:
            case ItemKind.CMid:
            case ItemKind.CMax:
            case ItemKind.HMin:
            case ItemKind.HMid:
            case ItemKind.HMax:
            case ItemKind.Chute:
            case ItemKind.Booster:
            case ItemKind.ArtilleryNoiseCard:
                _numberUsage = NumberUsageKind.Count;
                break;

            case ItemKind.EquipmentElementize:
            case ItemKind.EquipmentBarAlginate:
            case ItemKind.EquipmentCottonJersey:
            case ItemKind.EquipmentPicric:
            case ItemKind.EquipmentSmokelessPowder:
            case ItemKind.EquipmentFibreglass:
            case ItemKind.EquipmentBakelite:
            case ItemKind.EquipmentCelluloid:
            case ItemKind.EquipmentEbonite:
                _numberUsage = NumberUsageKind.Rarity;
                break;
        }

        switch (_itemId.Kind)
        {
            // Sentry items require a yes/no confirmation before Apply proceeds; every other kind
            // clears the flag.
            case ItemKind.Sentry:
                _neededUserConfirm = true;
                break;
            default:
                _neededUserConfirm = false;
                break;
        }

        if (withRebind)
        {
            MakeBindReadyAndRebindAll();
        }
    }

    /// <summary>
    /// Stores the gem id before delegating, so GemId stays readable after the tile rebinds.
    /// </summary>
    public void Init(GemId gemId)
    {
        _gemId = gemId;
        Init(new ItemId(_gemId.Id));
    }

    /// <summary>
    /// Fills the tile from an inventory entry; showCount and showName change visibility only when
    /// supplied. Any exception is logged and swallowed, so fields set before the failure keep their
    /// new values.
    /// </summary>
    public void Init(InventoryItem inventoryItem, bool isNegative = false, bool isItemApplyable = false, bool? showCount = null, bool? showName = null)
    {
        try
        {
            Init(new ItemId(inventoryItem.Itemid), isNegative, false);
            if (showCount.HasValue)
            {
                SetCountVisible(showCount.Value);
            }
            if (showName.HasValue)
            {
                IsNamePreviewOpened = showName.Value;
            }

            _count = inventoryItem.Count;
            _haveCount = _count.ToCommaString();

            // Applying needs a positive count plus either the caller's override or a kind that
            // IsItemApplyable accepts. For example, 3 PvPKeys with isItemApplyable false gives
            // false.
            _canApply = inventoryItem.Count > 0 && (isItemApplyable || IsItemApplyable(_itemId));

            if (Click != null)
            {
                // Removes only the last subscriber in the invocation list.
                Click -= Click.GetInvocationList().Last() as Action;
            }

            if (ApplyAction != null)
            {
                // Custom apply behaviour and callbacks from a previous use are dropped, so
                // AutoApply and ApplyVisible then rely on GDConsts.AppliableCards alone.
                ApplyAction = null;
            }

            if (OnApplyCallback != null)
            {
                OnApplyCallback = null;
            }

            ShopItemDescriptor shopItem;
            // Items missing from the shop get no price and no buy button; rebind and
            // stop here.
            if (!Game.Data.TryGetShopItemById(_itemId.Str, out shopItem))
            {
                _goldPrice = 0;
                _buyVisible = false;
                MakeBindReadyAndRebindAll();
                return;
            }

            _goldPrice = shopItem.GoldPrice;

            _buyVisible = true;
            MakeBindReadyAndRebindAll();
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    /// <summary>
    /// Variant for report screens: the count text uses ToResourceString, there is no caller
    /// override for applicability, and ApplyAction and OnApplyCallback are kept.
    /// </summary>
    public void InitForReport(InventoryItem inventoryItem, bool isNegative = false)
    {
        try
        {
            Init(new ItemId(inventoryItem.Itemid), isNegative, false);

            _count = inventoryItem.Count;
            _haveCount = _count.ToResourceString(false);

            _canApply = inventoryItem.Count > 0 && IsItemApplyable(_itemId);

            if (Click != null)
            {
                Click -= Click.GetInvocationList().Last() as Action;
            }

            ShopItemDescriptor shopItem;
            // When the item is not sold, the price and buy visibility keep whatever values they
            // already had.
            if (!Game.Data.TryGetShopItemById(_itemId.Str, out shopItem))
            {
                MakeBindReadyAndRebindAll();
                return;
            }

            _goldPrice = shopItem.GoldPrice;

            _buyVisible = true;
            MakeBindReadyAndRebindAll();
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    /// <summary>
    /// Parses a raw item string; parsing errors are logged instead of thrown.
    /// </summary>
    public void Init(string material)
    {
        try
        {
            ItemId itemId = new ItemId(material);
            Init(itemId);
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    /// <summary>
    /// Slot items are display-only, so both apply and buy are turned off.
    /// </summary>
    public void Init(SlotItem slotItem)
    {
        try
        {
            ItemId itemId = new ItemId(slotItem.InventoryItemId);
            Init(itemId, false, false);
            if (Click != null)
            {
                Click -= Click.GetInvocationList().Last() as Action;
            }

            _count = (ulong)slotItem.Count;
            _haveCount = _count.ToCommaString();

            _canApply = false;
            _buyVisible = false;

            MakeBindReadyAndRebindAll();
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    public void Init(EquipmentItem item)
    {
        try
        {
            var itemId = new ItemId(item.EquipmentDescriptorWithLevelCroppedId);
            Init(itemId, false, false);

            // The count is how many equipment items share the same level-qualified id; three
            // identical pieces give 3. Apply and buy flags are not changed here.
            _count = (ulong)Game.State.Equipment.GetAllItems().Where(i => i.EquipmentDescriptorWithLevelCroppedId ==
                item.EquipmentDescriptorWithLevelCroppedId).ToList().Count;
            _haveCount = _count.ToString();

            MakeBindReadyAndRebindAll();
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    /// <summary>
    /// Fills the tile from a shop entry; the timer id is kept for ApplyMultipleItems.
    /// </summary>
    public void Init(ShopItemDescriptor shopItem, bool canApply = true, TimerId timerId = null)
    {
        try
        {
            ShopItemId = shopItem.Id;
            _timerId = timerId;

            var id = shopItem.Id;

            var itemId = new ItemId(id);

            Init(itemId, false, false);

            // Heal items are counted in the inventory under the plain Heal kind name rather than
            // the full shop id.
            if (itemId.Kind == ItemKind.Heal)
            {
                id = ItemKind.Heal.ToString();
            }

            var inventoryCount = Game.State.Inventory.Get(id);
            _count = inventoryCount;
            _haveCount = _count.ToCommaString();
            // Apply is allowed only when the caller permits it and at least one is owned.
            _canApply = canApply && inventoryCount != 0;
            _buyVisible = true;
            _isRecommended = false;

            _goldPrice = shopItem.GoldPrice;

            if (Click != null)
            {
                Click -= Click.GetInvocationList().Last() as Action;
            }

            MakeBindReadyAndRebindAll();
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    /// <summary>
    /// Booster variant: the count and apply state come from the inventory under the full shop id.
    /// </summary>
    public void InitBooster(ShopItemDescriptor shopItem)
    {
        try
        {
            var boosterDescriptor = Game.Data.GetBooster(shopItem.Id);

            var itemId = new ItemId(shopItem.Id);

            // Speed-selection boosters are displayed through an id rebuilt from the kind and Uid
            // only.
            if (boosterDescriptor.Value.Kind == BoostKind.PersonageSpeedSelectory)
            {
                Init(ItemId.Make(itemId.Kind, itemId.Uid), false, false);
            }
            else
            {
                Init(itemId, false, false);
            }

            _count = Game.State.Inventory.Get(shopItem.Id);
            _haveCount = _count.ToCommaString();
            _canApply = _count != 0;
            _buyVisible = true;

            _goldPrice = shopItem.GoldPrice;

            MakeBindReadyAndRebindAll();
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    /// <summary>
    /// Overwrites the count and derives apply permission from it alone, so any non-zero count is
    /// appliable and earlier applicability checks are replaced. It then notifies every bindable
    /// that reads either value.
    /// </summary>
    public void SetCount(ulong count)
    {
        _count = count;
        _haveCount = _count.ToCommaString();
        _canApply = count != 0;

        RaisePropertyChanged(nameof(Count));
        RaisePropertyChanged(nameof(HaveCount));
        RaisePropertyChanged(nameof(NotificationHaveCount));
        RaisePropertyChanged(nameof(ShowHoldButtonHint));
        RaisePropertyChanged(nameof(BuyVisible));
        RaisePropertyChanged(nameof(ApplyVisible));
        RaisePropertyChanged(nameof(BuyOrApplyVisible));
    }

    public void SetCountVisible(bool isVisible)
    {
        _hideHaveCount = !isVisible;
        RaisePropertyChanged(nameof(HaveCountVisible));
    }

    /// <summary>
    /// Bitwise AND, so this can only hide. Passing true keeps the current flags, passing false
    /// clears both, and a later true does not restore them.
    /// </summary>
    public void SetBuyApplyVisible(bool isVisible)
    {
        _buyVisible &= isVisible;
        _canApply &= isVisible;
        RaisePropertyChanged(nameof(BuyVisible));
        RaisePropertyChanged(nameof(ApplyVisible));
        RaisePropertyChanged(nameof(BuyOrApplyVisible));
    }

    /// <summary>
    /// Unlike SetBuyApplyVisible, this can also re-enable apply. BuyVisible is re-raised because it
    /// depends on _canApply.
    /// </summary>
    public void SetCanApply(bool canApply)
    {
        _canApply = canApply;
        RaisePropertyChanged(nameof(BuyVisible));
        RaisePropertyChanged(nameof(ApplyVisible));
        RaisePropertyChanged(nameof(BuyOrApplyVisible));
    }

    public void Buy()
    {
        // Captured before the RPC so the callback uses the id that was bought, even if the widget
        // is re-initialised in the meantime.
        var id = _itemId.Str;
        // When auto-apply is active, a supplied BuyAndApplyAction replaces the whole purchase
        // path; otherwise the server buy RPC runs.
        if (AutoApply && BuyAndApplyAction != null)
            BuyAndApplyAction(_itemId);
        else
            Game.Rpc.BuyItem(new InventoryItemId { Id = _itemId.Str }).Then(ack => OnBuyItemFulfilled(id, ack));
    }

    private void OnBuyItemFulfilled(string id, BoolAck ack)
    {
        // Not enough gold opens the popup and stops, so BuyAction is not called.
        if (!ack.Result && ack.ErrorMessageId == ErrorMessageId.NotEnoughGold)
        {
            Game.UI.OpenPopup(PopupId.NotEnoughGoldPopup, id);
            return;
        }

        // Runs for every other outcome, including failed purchases, and receives the widget's
        // current item id.
        if (BuyAction != null)
        {
            BuyAction(_itemId);
        }

        // Auto-apply chains straight into Apply, but only after a successful purchase.
        if (AutoApply && ack.Result)
        {
            Apply();
        }

        if (ack.Result)
        {
            var itemId = new ItemId(id);
            // Logs the price paid and the gold balance read after the purchase.
            AnalyticsContext.LogItemBoughtEvent(_goldPrice, Game.State.Inventory.Gold.Count, itemId.Kind, itemId.CroppedId);
        }
    }

    public void Apply()
    {
        // The first call shows a yes/no popup. Accepting clears the flag and calls Apply again, so
        // later applies on this widget skip the prompt until Init resets it.
        if (_neededUserConfirm)
        {
            Game.UI.OpenPopup(PopupId.YesNoDialogPopUp, new YesNoContent.Data
            {
                Content = ScriptLocalization.ResetHeroSkills_Hint,
                AcceptEvent = new UnityAction(() =>
                {
                    _neededUserConfirm = false;
                    Apply();
                })
            });
            return;
        }
        // A caller-supplied ApplyAction takes precedence over all built-in RPC handling, and
        // OnApplyCallback is then not invoked here.
        if (ApplyAction != null)
        {
            ApplyAction(_itemId);
        }
        else
        {
            switch (_itemId.Kind)
            {
                case ItemKind.Booster:
                    // The boost check answers through a callback; if it reports false, nothing is
                    // sent.
                    Game.State.Boosters.CanApplayBoost(_itemId, (bool canApply) =>
                    {
                        if (canApply)
                        {
                            Game.Rpc.ApplyItem(new InventoryItemId { Id = _itemId.Str }).Then(r =>
                            {
                                UpdateItem();

                                if (OnApplyCallback != null)
                                {
                                    OnApplyCallback();
                                }
                            });

                        }
                    });
                    break;
                case ItemKind.CustomItem:
                    // Custom items go through a separate RPC that uses the cropped id and a fixed
                    // FortressNotification kind.
                    Game.Rpc.ApplyCustomItem(new CustomInventoryItem { Id = _itemId.CroppedId, CustomItemKind = CustomItemKind.FortressNotification }).Then(r =>
                    {
                        UpdateItem();

                        if (OnApplyCallback != null)
                        {
                            OnApplyCallback();
                        }
                    });
                    break;
                default:
                    {
                        Game.Rpc.ApplyItem(new InventoryItemId { Id = _itemId.Str }).Then(r =>
                        {
                            UpdateItem();

                            if (OnApplyCallback != null)
                            {
                                OnApplyCallback();
                            }
                        });
                        break;
                    }
            }
        }
    }

    /// <summary>
    /// Opens the bulk-apply popup with the item, the shop timer id and the owned count; it does
    /// nothing unless CanApplyMultipleItems passes.
    /// </summary>
    public void ApplyMultipleItems()
    {
        if (!CanApplyMultipleItems())
        {
            return;
        }

        var data = new Flibustiers.Client.Assets.System.Scripts.Components.Popups.CollectorShop.ApplyMultipleItemsContent.Data { itemId = _itemId, timerId = _timerId, count = Count };
        Game.UI.Manager.OpenPopup(PopupId.ApplyMultipleItemPopup, data);
    }

    private void UpdateItem()
    {
    }

    /// <summary>
    /// Denylist: the listed kinds cannot be applied from the tile, and every other kind can.
    /// </summary>
    private bool IsItemApplyable(ItemId itemId)
    {
        switch (itemId.Kind)
        {
            case ItemKind.SkillNode:
            case ItemKind.ArtilleryNoiseCard:
            case ItemKind.EquipmentElementize:
            case ItemKind.EquipmentBarAlginate:
            case ItemKind.EquipmentCottonJersey:
            case ItemKind.PvPKey:
            case ItemKind.EquipmentPicric:
            case ItemKind.EquipmentSmokelessPowder:
            case ItemKind.EquipmentFibreglass:
            case ItemKind.EquipmentBakelite:
            case ItemKind.EquipmentCelluloid:
            case ItemKind.EquipmentEbonite:
            case ItemKind.EquipmentLevelIncreaser:
            case ItemKind.EquipmentLevelIncreaserTooExpensive:
                return false;
        }

        return true;
    }

    private bool CanApplyMultipleItems()
    {
        // Bulk apply needs at least two owned; a count of 1 returns false before the per-item
        // check.
        if (_count <= 1)
        {
            return false;
        }

        return _itemId.CanApplyMultiple();
    }

    /// <summary>
    /// Pointer clicks and the button hook both fire the same Click delegate.
    /// </summary>
    void IPointerClickHandler.OnPointerClick(UnityEngine.EventSystems.PointerEventData eventData)
    {
        if (Click != null)
        {
            Click();
        }
    }

    public void OnWidgetButtonClick()
    {
        if (Click != null)
        {
            Click();
        }
    }

    /// <summary>
    /// Tutorial steps identify this tile by the item's string id.
    /// </summary>
    public object GetTutorialValue()
    {
        return _itemId.Str;
    }

    /// <summary>
    /// Toggles the recommended frame without a full rebind.
    /// </summary>
    public void SetRecommended(bool isRecommended)
    {
        _isRecommended = isRecommended;
        RaisePropertyChanged(nameof(ShowRecommendedFrame));
    }
}
