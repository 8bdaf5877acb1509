/*
 * Shows a list of items the player can buy inside a parent window. The runtime type of the
 * activation argument picks which shop items appear: a shop kind, a resource type, a list of unmet
 * requirements, a boost category, a timer, a march or gem-extraction data. ActivateCore stores
 * that argument in _activateData and refills the list, which also sets _shopKind. It then
 * subscribes to game-state events chosen by _shopKind and the argument type, each tied to
 * Lifetime. Later inventory, VIP, hero, march, timer and booster events rebind the shown values,
 * refill the list or step back in the UI, while each item widget gets callbacks that send an RPC
 * and react to its reply.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Binding;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.Utils;
using DG.Tweening;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Core.Timers;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Audio;
using Flibustiers.Client.System.Core;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts.Analytics;
using Flibustiers.Client.System.Scripts.Components;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class PurchaseShopItemsTab : AnItemsTab
{
    [SerializeField]
    private GenericItemWidget _itemPrefab;

    /// <summary>
    /// Most refill paths overwrite this field. The gem path does not, which is why the gem-data
    /// Open paths set it to GemCutter before opening.
    /// </summary>
    [SerializeField]
    private ShopKind _shopKind;

    [Header("TabTitleKeys")]
    [SerializeField]
    private string _headerKeyBoosts;

    [SerializeField]
    private string _headerKeyResources;

    [SerializeField]
    private string _headerKeyTimeBoosts;

    [SerializeField]
    private string _headerKeyXp;

    [SerializeField]
    private string _headerKeyEnergy;

    [SerializeField]
    private string _headerKeyItemStore;

    [SerializeField]
    private string _headerKeyVipPoints;

    [SerializeField]
    private string _headerKeyVipTime;

    [SerializeField]
    private string _headerKeyGemCutter;

    [Header("Sfxs")]
    [SerializeField]
    private AudioItemProp _notEnoughResources;

    [SerializeField]
    private GenericBoostTimerWidget _boostTimerWidget;

    [Header("TimeBoosts")]
    [SerializeField]
    private TimerWidget _timerWidget;

    /// <summary>
    /// Remaining seconds of the boosted timer, minus the free-time boost where that boost applies.
    /// It is captured only when activation refills with updateTimerIniTime true. Later refills
    /// reuse it, so the sort pivot stays fixed while the timer runs down.
    /// </summary>
    private ulong _iniTimerSecondsToFinish;

    /// <summary>
    /// First moving state (ToTarget or Returning) seen for the march being boosted. It is reset on
    /// each activation, so CloseShopOnMarchFinished starts tracking again.
    /// </summary>
    private MarchState? _lastMarchState;

    /// <summary>
    /// Argument of the last activation; its runtime type picks the refill branch, the listeners and
    /// the title. A requirement list stored here is shrunk in place as requirements are met.
    /// </summary>
    private object _activateData;

    public override void Open(object data)
    {
        // A ResourceType request equal to the resource stored as history data returns without
        // reopening the same list.
        if (data is ResourceType)
        {
            object historyData = Game.UI.Manager.GetHistoryData();
            var historyResource = historyData as ResourceType?;
            // When the history holds no ResourceType, the left side of this comparison is 0.
            if ((historyResource.HasValue ? (int) historyResource.Value : 0) == (int) (ResourceType) data)
            {
                return;
            }
        }

        // Gem data forces GemCutter because RefillItems for gem data never sets _shopKind, yet the
        // title and the listeners are chosen from it.
        var gemData = data as GemExtractContent.Data;
        if (gemData != null)
        {
            _shopKind = ShopKind.GemCutter;
        }

        OpenWindow(data);
        ResetScrollPosition(true);
    }
    
    public void Open(GemExtractContent.Data gemData)
    {
        // Set before opening for the same reason as in Open(object): the gem refill path leaves
        // _shopKind untouched.
        _shopKind = ShopKind.GemCutter;
        OpenWindow(gemData);
        ResetScrollPosition(true);
    }

    public void Open(ShopKind shop)
    {
        OpenWindow(shop);
        ResetScrollPosition(true);
    }

    public void Open(ResourceType resourceType)
    {
        // Same history check as Open(object): a resource already stored as history data is not
        // opened again.
        object historyData = Game.UI.Manager.GetHistoryData();
        var historyResource = historyData as ResourceType?;
        if ((historyResource.HasValue ? (int) historyResource.Value : 0) != (int) resourceType)
        {
            OpenWindow(resourceType);
            ResetScrollPosition(true);
        }
    }

    public void Open(List<InventoryItem> resources)
    {
        OpenWindow(resources);
        ResetScrollPosition(true);
    }

    public void Open(BoostKind item)
    {
        OpenWindow(item);
        ResetScrollPosition(true);
    }

    public void Open(TimerId timerId)
    {
        OpenWindow(timerId);
        ResetScrollPosition(true);
    }

    public void Open(MarchId marchId)
    {
        OpenWindow(marchId);
        ResetScrollPosition(true);
    }

    [Bindable(ReturnType = typeof(ShopKind))]
    private Enum ShopItemsKind
    {
        get { return _shopKind; }
    }

    [Bindable]
    private bool ShowRequirementsPanel
    {
        // The requirement panel appears only in the Resources shop, and only when
        // ResourceRequirements is not empty.
        get { return _shopKind == ShopKind.Resources && !ResourceRequirements.IsEmpty; }
    }

    [Bindable]
    private string XpCurrentLevel
    {
        get { return Game.State.Hero.HeroInfo.Level.ToString(); }
    }

    [Bindable]
    private string XpNextLevel
    {
        get { return (Game.State.Hero.HeroInfo.Level + 1).ToString(); }
    }

    [Bindable]
    private string XpPoints
    {
        get
        {
            ulong xpToNextLevel = Game.State.Inventory.XpToNextLevel;
            // ulong.MaxValue marks that no next level is defined, so the needed amount prints as
            // "-".
            if (xpToNextLevel == ulong.MaxValue)
            {
                return Game.State.Inventory.XpOnLevel.ToCommaString() + "/-";
            }

            return Game.State.Inventory.XpOnLevel.ToCommaString() + "/" + xpToNextLevel.ToCommaString();
        }
    }

    [Bindable]
    private float XpProgress
    {
        get { return Game.State.Inventory.XpProgress; }
    }

    [Bindable]
    private string EnergyPoints
    {
        get
        {
            return Game.State.Inventory.Energy.Count.ToCommaString() + "/" +
                   Game.State.BoostsBag.GetCurrentValue(BoostKind.HeroEnergyMaxValue).ToCommaString();
        }
    }

    [Bindable]
    private float EnergyProgress
    {
        // Ratio of current energy to the HeroEnergyMaxValue boost; 30 of 60 gives 0.5.
        get { return Game.State.Inventory.Energy.Count/(float) Game.State.BoostsBag.GetCurrentValue(BoostKind.HeroEnergyMaxValue); }
    }

    [Bindable]
    private bool IsInVipStatus
    {
        get { return Game.State.VipStatusManager.GetState().VipTimer != null; }
    }

    [Bindable]
    private string VipCurrentLevel
    {
        get { return Game.State.VipStatusManager.GetState().VipLevel.ToString(); }
    }

    [Bindable]
    private string VipNextLevel
    {
        get
        {
            // The next level is clamped to the maximum. With a maximum of 10, level 10 shows 10
            // rather than 11.
            return
                Math.Min(Game.Data.GetMaxVipLevel(), Game.State.VipStatusManager.GetState().VipLevel + 1u).ToString();
        }
    }

    [Bindable]
    private string VipPoints
    {
        get
        {
            // The target is the point threshold of the next level, clamped at the maximum level,
            // so at that level the threshold of the current level is shown.
            return Game.State.VipStatusManager.VipPoints.ToCommaString() + "/" +
                   Game.Data.GetVipDescriptorByLevel(Math.Min(Game.Data.GetMaxVipLevel(),
                       Game.State.VipStatusManager.GetState().VipLevel + 1u)).Points.ToCommaString();
        }
    }

    [Bindable]
    private float VipPointsProgress
    {
        get
        {
            // Float division: 3,200 points toward a 5,000 threshold gives 0.64.
            return Game.State.VipStatusManager.VipPoints/
                   (float) Game.Data.GetVipDescriptorByLevel(Math.Min(Game.Data.GetMaxVipLevel(),
                       Game.State.VipStatusManager.GetState().VipLevel + 1u)).Points;
        }
    }

    [Bindable]
    private string VipStatusTimer(string localeIdActive)
    {
        // Returns empty when there is no VIP state or no running VIP timer, so the view shows no
        // timer text.
        if (Game.State.VipStatusManager.GetState() == null || Game.State.VipStatusManager.GetState().VipTimer == null)
        {
            return string.Empty;
        }

        return ScriptLocalization.Get(localeIdActive) + ": " +
               Game.State.VipStatusManager.GetState().VipTimer.ToTimeString();
    }

    [Bindable]
    [BindableDesc("Key for localized string with 1 parameter {0:Vip Points Left}", true)]
    private string GetFormattedVipPointsLeft(string formatKey)
    {
        var maxLevel = Game.Data.GetMaxVipLevel();
        var vipLevel = Game.State.VipStatusManager.GetState().VipLevel;

        var nextVipLevelDescriptor =
            Game.Data.GetVipDescriptorByLevel(Math.Min(maxLevel, Game.State.VipStatusManager.GetState().VipLevel + 1u));
        // Points left are floored at 0 because both values are ulong, and a plain subtraction
        // would wrap when the points already exceed the threshold. Threshold 5000 with 3200 points
        // gives 1800; with 5200 points it gives 0.
        var vipPList = nextVipLevelDescriptor.Points >= Game.State.VipStatusManager.VipPoints
            ? nextVipLevelDescriptor.Points - Game.State.VipStatusManager.VipPoints
            : 0UL;

        // At the maximum level the MaxLevel text replaces the formatted count.
        return vipLevel == maxLevel ? ScriptLocalization.MaxLevel : string.Format(ScriptLocalization.Get(formatKey), vipPList);
    }
    
    [Bindable]
    public Binding.Collection ResourceRequirements
    {
        // Only a requirement-list activation yields a collection; any other data type gives the
        // default value.
        get { return _activateData is List<InventoryItem> ? new Binding.Collection((List<InventoryItem>) _activateData, null) : default(Binding.Collection); }
    }

    public void SetupResourceRequirement(GameObject gObj, object data, bool isNew)
    {
        var widget = gObj.GetComponent<GenericRequirementItemWidget>();
        var reqItem = (InventoryItem) data;

        // Newly spawned widgets get InitRequirement, while reused ones get SetupRequirement.
        if (isNew)
        {
            widget.InitRequirement(reqItem);
        }
        else
        {
            widget.SetupRequirement(reqItem);
        }
    }

    protected override void ActivateCore(object data)
    {
        // History data is stored first so that Open can later recognise a repeat request for the
        // same resource.
        Game.UI.Manager.SetHistoryData(data);

        // Binding stays unready from here until MakeBindReadyAndRebindAll at the end, so the whole
        // refill and subscription happen between the two.
        MakeBindUnready();

        _lastMarchState = null;
        _activateData = data;
        // Refill runs before subscribing because it sets _shopKind, which SubscribeToListeners
        // switches on. Passing true captures the timer pivot once per activation.
        RefillItems(true);

        SubscribeToListeners();
        
        MakeBindReadyAndRebindAll();
    }

    private void CheckForTimerFinished()
    {
        if (_activateData is TimerId)
        {
            var timerId = (TimerId) _activateData;
            var timerInfo = Game.Timers.GetTimerInfo(timerId);
            // Missing timer info means the timer no longer exists, so the window steps back.
            if (timerInfo == null)
            {
                Game.UI.Manager.Back();
            }
        }
    }

    private void RefillItems(bool updateTimerIniTime = false)
    {
        // Clears the timer widget, so only the timer and march branches, which initialize it
        // again, show a timer.
        _timerWidget.Initialize(null);
        if (_activateData is TimerId)
        {
            // Checked before refilling; the timer refill also returns early when the info is
            // missing.
            CheckForTimerFinished();
            RefillItems((TimerId) _activateData, updateTimerIniTime);
        }
        else if (_activateData is ShopKind)
        {
            RefillItems((ShopKind) _activateData);
        }
        else if (_activateData is ResourceType)
        {
            RefillItems((ResourceType) _activateData);
        }
        else if (_activateData is List<InventoryItem>)
        {
            RefillItems((List<InventoryItem>) _activateData);
        }
        else if (_activateData is GemExtractContent.Data)
        {
            RefillItems((GemExtractContent.Data)_activateData);
        }
        else if (_activateData is BoostKind)
        {
            RefillItems((BoostKind) _activateData);
        }
        else if (_activateData is MarchId)
        {
            RefillMarchBoostItems();
        }
        else
        {
            // Any other type, null included, is only logged and the list is left unchanged.
            Debug.LogError("PurchaseShopItemsTab.ActivateCore - data is incorrect type: " +
                           (_activateData == null ? "null" : _activateData.GetType().ToString()));
        }
    }

    private void RefillItems(ShopKind shop)
    {
        _shopKind = shop;
        // Landmarks shows one fixed item, set up with SetupMarkerItem, which steps back after a
        // successful purchase.
        if (_shopKind == ShopKind.Landmarks)
        {
            RefillItems(new List<ShopItemDescriptor> {Game.Data.GetShopItemById("CardIncreaseLandmarksLimit_12")},
                SetupMarkerItem);
        }
        else
        {
            RefillItems<ShopItemDescriptor>(GetShopItems(_shopKind), SetupShopItem);
        }
    }

    private void RefillItems(ResourceType resource)
    {
        _shopKind = ShopKind.Resources;
        // Keeps Resources shop items whose id kind matches the resource. ResourceTypeToKind throws
        // for a resource type it does not map.
        RefillItems<ShopItemDescriptor>(GetShopItems(_shopKind).Where(si => new ItemId(si.Id).Kind == ResourceTypeToKind(resource)), SetupShopItem);
    }

    private void RefillItems(IEnumerable<InventoryItem> requirements)
    {
        _shopKind = ShopKind.Resources;

        // Holds the item kinds still missing; the set drops duplicate kinds that come from several
        // requirements.
        var requiredSet = new HashSet<ItemKind>();

        var itemKindList = Enum.GetNames(typeof (ItemKind));
        foreach (InventoryItem requirement in requirements)
        {
            // Only requirements the inventory does not yet cover are counted.
            if (Game.State.Inventory.Get(requirement.Itemid) < requirement.Count)
            {
                // If ItemKind has a member named "Card" plus the item id text, that card kind is
                // wanted instead of the requirement's own kind.
                if (itemKindList.Contains("Card" + requirement.Itemid))
                {
                    requiredSet.Add((ItemKind) Enum.Parse(typeof (ItemKind), "Card" + requirement.Itemid));
                }
                else
                {
                    requiredSet.Add(requirement.Kind);
                }
            }
        }

        // Every requirement is already met, so there is nothing to buy and the window steps back.
        if (requiredSet.Count == 0)
        {
            Game.UI.Manager.Back();
            return;
        }

        // Searches all shop items, not only the Resources shop.
        RefillItems<ShopItemDescriptor>(
            Game.Data.GetAllShopItems().Where(si => requiredSet.Contains(new ItemId(si.Id).Kind)), SetupShopItem);
    }

    private void RefillItems(BoostKind category)
    {
        _shopKind = ShopKind.Boosts;

        // Keeps booster items that are enabled, or disabled but still owned, and whose booster
        // kind equals the category. Short-circuiting means GetBooster runs only for ids that start
        // with "Booster" and pass the enabled check.
        RefillItems<ShopItemDescriptor>(
            Game.Data.GetAllShopItems()
                .Where(
                    si =>
                        si.Id.StartsWith("Booster") && (si.IsEnabled || !si.IsEnabled && Game.State.Inventory.Get(si.Id) > 0UL) 
                            && Game.Data.GetBooster(si.Id).Value.Kind == category), SetupBoosterItem);

        // An active booster of this category adds a timer widget, moved to the first sibling so it
        // sits above the items.
        ActiveBoosterCardData activeBooster = Game.State.Boosters.GetActiveBooster(category);
        if (activeBooster != null)
        {
            GenericBoostTimerWidget boostTimerWidget = SpawnWidget(_itemsContainer, _boostTimerWidget);
            boostTimerWidget.Init(activeBooster);
            boostTimerWidget.transform.SetAsFirstSibling();
        }
    }
    
    private void RefillItems(GemExtractContent.Data gemData)
    {
        // Reads the last character of an id as the rarity digit; an id ending in '3' gives 3. A
        // non-digit gives 0, because TryParse sets its output to 0 when it fails.
        Func<string, int> getKnifeRarity = (knifeName) =>
        {
            var lastSymbol = knifeName.Substring(knifeName.Length - 1);
            var rarityNumber = 0;
            int.TryParse(lastSymbol, out rarityNumber);
            return rarityNumber;
        };

        var insertedGem = gemData.Item.InsertedGems.FirstOrDefault(gem => gem.SlotNumber == gemData.GemSlot);
        
        // With no gem in the chosen slot, both the list and the title are left as they are.
        if (insertedGem == null)
        {
            return;
        }
        
        // Keeps GemCutter items whose rarity digit is at least the gem's rarity; a gem of rarity 2
        // keeps items ending in 2 through 9.
        var knivesList = GetShopItems(ShopKind.GemCutter).Where(descr => getKnifeRarity(descr.Id) >= (int) new ItemId(insertedGem.GemId.Id).Rarity).ToList();
        RefillItems<ShopItemDescriptor>(knivesList, SetupKnifeItem);
    }

    private void RefillMarchBoostItems()
    {
        MarchInfo marchInfo = Game.State.MapManager.Context.UserMarches.GetMarchInfo((MarchId) _activateData);
        // A known march binds the timer widget to the march timer and lists items whose ids start
        // with "CardMarchSpeed". An unknown march closes the parent window.
        if (marchInfo != null)
        {
            _timerWidget.Initialize(marchInfo.TimerInfo.Id);
            _timerWidget.gameObject.SetActive(true);
            _shopKind = ShopKind.TimeBoosts;
            RefillItems<ShopItemDescriptor>(
                Game.Data.GetAllShopItems().Where(si => si.Id.StartsWith("CardMarchSpeed")),
                SetupMarchBoosterItem);
        }
        else
        {
            ParentWindow.CloseSelf();
        }
    }

    private void RefillItems(TimerId timerId, bool updateIniTime = false)
    {
        if (timerId == null)
        {
            return;
        }

        _timerWidget.Initialize(timerId);
        _shopKind = ShopKind.TimeBoosts;
        var shopItemDescriptors = GetShopItems(_shopKind).ToList();

        // During a tutorial the list is shown in shop order, unsorted and with no recommended
        // item.
        if (Game.TutorialManager.TutorialInProgress)
        {
            RefillItems<ShopItemDescriptor>(shopItemDescriptors, SetupTimeItem);
            return;
        }

        var timerInfo = Game.Timers.GetTimerInfo(timerId);
        if (timerInfo == null)
        {
            return;
        }

        // The FreeTimerValue boost is not subtracted for train, beast-train, daily-quest and heal
        // timers.
        var usingVipBoost = !(timerInfo.TimerKind == TimerKind.TrainTimer
                              || timerInfo.TimerKind == TimerKind.BeastsTrainTimer
                              || timerInfo.TimerKind == TimerKind.DailyQuestTimer
                              || timerInfo.TimerKind == TimerKind.HealTimer);

        SortForBoostTimer(ref shopItemDescriptors, timerId, updateIniTime, usingVipBoost);

        var recommendedItemIndex = GetRecommendedItemIndex(shopItemDescriptors, timerId, usingVipBoost);

        RefillItems<ShopItemDescriptor>(shopItemDescriptors, SetupTimeItem);
        // The recommended index refers to the sorted descriptor list and marks the child
        // GenericItemWidget at the same position. Every widget is cleared first.
        var items = base.GetComponentsInChildren<GenericItemWidget>();
        items.ForEach(w => w.SetRecommended(false));
        // Callers must accept −1 and out-of-range values, and this check filters them out.
        if (recommendedItemIndex >= 0 && recommendedItemIndex < items.Length && items[recommendedItemIndex] != null)
        {
            items[recommendedItemIndex].SetRecommended(true);
        }
    }

    /// <summary>
    /// Orders items by gold price, highest first, and treats that order as longest duration first.
    /// It finds the first item from index 1 whose duration (ItemId.Number, in seconds) fits within
    /// the captured remaining time, then rotates the items before that item's predecessor to the
    /// end. The list then starts with the shortest item that still covers the timer. Example:
    /// durations 86400, 28800, 3600, 900, 300 with 5000 seconds left. 3600 fits at index 2,
    /// shiftIndex is 1, and the list becomes 28800, 3600, 900, 300, 86400.
    /// </summary>
    private void SortForBoostTimer(ref List<ShopItemDescriptor> list, TimerId timerId, bool updateIniTime = false, bool usingVipBoost = true)
    {
        var timerInfo = Game.Timers.GetTimerInfo(timerId);
        if (updateIniTime)
        {
            var boostValue = usingVipBoost ? Game.State.BoostsBag.GetCurrentValue(BoostKind.FreeTimerValue) : 0;
            _iniTimerSecondsToFinish = timerInfo.SecondsToFinish();
            // The boost is capped at one second less than the remaining time, so at least one
            // second stays. With 600 seconds left, a 300 boost gives 300 and a 900 boost gives 1.
            _iniTimerSecondsToFinish -= (ulong) Mathf.Min(boostValue, _iniTimerSecondsToFinish - 1);
        }
        list = list.OrderByDescending(o => o.GoldPrice).ToList();

        // If no item fits, shiftIndex stays at the last index and all but the cheapest item move
        // to the end. With 100 seconds left the example list becomes 300, 86400, 28800, 3600, 900.
        var shiftIndex = list.Count - 1;
        for (int i = 1; i < list.Count; i++)
        {
            var time = new ItemId(list[i].Id).Number;
    
            if (time <= _iniTimerSecondsToFinish)
            {
                shiftIndex = i - 1;
                break;
            }
        }

        // A shiftIndex of 0 means the longest item is already the best fit, so nothing moves.
        if (shiftIndex > 0 && shiftIndex < list.Count)
        {
            var rangeList = list.GetRange(0, shiftIndex);
            list.RemoveRange(0, shiftIndex);

            list.AddRange(rangeList);
        }
    }

    /// <summary>
    /// Works on the list as sorted by SortForBoostTimer but recomputes the remaining time now. If
    /// that time exceeds the duration of the most expensive item, that item is recommended.
    /// Otherwise the answer is the item just before the first one whose duration fits, or the
    /// cheapest item when none fits. With the rotated list 28800, 3600, 900, 300, 86400 and 5000
    /// seconds left, 3600 fits at index 1, so index 0 (28800) is recommended.
    /// </summary>
    private int GetRecommendedItemIndex(List<ShopItemDescriptor> list, TimerId timerId, bool usingVipBoost = true)
    {
        var timerInfo = Game.Timers.GetTimerInfo(timerId);
        var boostValue = usingVipBoost ? Game.State.BoostsBag.GetCurrentValue(BoostKind.FreeTimerValue) : 0;

        var timerSeconds = timerInfo.SecondsToFinish();
        // This caps the boost with the current seconds, so timerSeconds never wraps around in
        // ulong.
        timerSeconds -= Math.Min(boostValue, timerSeconds > 0 ? timerSeconds - 1 : 0UL);

        // Highest gold price, taken as the longest duration.
        var maxTimeList = list.OrderBy(o => o.GoldPrice).ToList()[list.Count - 1];

        if (timerSeconds > new ItemId(maxTimeList.Id).Number)
        {
            return list.IndexOf(maxTimeList);
        }

        // Fallback when no item fits: the position of the cheapest item.
        var minTimeList = list.OrderBy(o => o.GoldPrice).ToList()[0];
        var recommendedItemIndex = list.IndexOf(minTimeList);
        for (int i = 0; i < list.Count; i++)
        {
            if (new ItemId(list[i].Id).Number <= timerSeconds)
            {
                recommendedItemIndex = i - 1;
                break;
            }
        }

        return recommendedItemIndex;
    }

    private void SetupShopItem(GenericItemWidget widget, ShopItemDescriptor shopItem)
    {
        widget.Init(shopItem, true);

        widget.AutoApply = true;
        widget.BuyAndApplyAction = itemId =>
        {
            // Sends BuyAndApplyItem with the full id text. On failure the error sound plays; a
            // not-enough-gold error opens the gold popup for this item, and any other error is
            // shown as a message. On success the gold price and the gold count read when the reply
            // arrives are logged.
            Game.Rpc.BuyAndApplyItem(new InventoryItemId {Id = itemId.Str}).Then(result =>
            {
                if (result.Result == false)
                {
                    _notEnoughResources.Play(this);
                    if (result.ErrorMessageId == ErrorMessageId.NotEnoughGold)
                    {
                        Game.UI.OpenPopup(PopupId.NotEnoughGoldPopup, itemId);
                    }
                    else
                    {
                        Game.UI.Manager.ShowError(result.ErrorMessageId);
                    }
                }
                else
                {
                    AnalyticsContext.LogItemBoughtEvent(shopItem.GoldPrice, Game.State.Inventory.Gold.Count, itemId.Kind, itemId.CroppedId);
                }
            });
        };
    }

    private void SetupMarkerItem(GenericItemWidget widget, ShopItemDescriptor shopItem)
    {
        widget.Init(shopItem, true);

        widget.AutoApply = true;
        widget.BuyAndApplyAction = itemId =>
        {
            Game.Rpc.BuyAndApplyItem(new InventoryItemId {Id = itemId.Str}).Then(result =>
            {
                if (result.Result == false)
                {
                    _notEnoughResources.Play(this);
                    if (result.ErrorMessageId == ErrorMessageId.NotEnoughGold)
                    {
                        Game.UI.OpenPopup(PopupId.NotEnoughGoldPopup, itemId);
                    }
                    else
                    {
                        Game.UI.Manager.ShowError(result.ErrorMessageId);
                    }
                }
                else
                {
                    // Unlike SetupShopItem, a successful purchase steps back out of the window
                    // before logging.
                    Game.UI.Manager.Back();
                    AnalyticsContext.LogItemBoughtEvent(shopItem.GoldPrice, Game.State.Inventory.Gold.Count, itemId.Kind, itemId.CroppedId);
                }
            });
        };
    }

    private void SetupKnifeItem(GenericItemWidget widget, ShopItemDescriptor shopItem)
    {
        // The cast happens at setup time. It holds because this setup is used only on the gem
        // path, where _activateData is gem data.
        var gemData = (GemExtractContent.Data) _activateData;

        widget.Init(shopItem, true);

        widget.AutoApply = false;
        widget.ApplyAction = (ItemId id) =>
        {
            // Extraction sends the equipment UID, the slot and the chosen item; only a successful
            // reply steps back.
            var request = new ExtractGemRequest
            {
                EquipmentItemUid = gemData.Item.UID,
                GemSlot = gemData.GemSlot,
                ExtractItemId = new InventoryItemId
                {
                    Id = id.Str
                }
            };

            Game.Rpc.ExtractGem(request).Then(ack =>
            {
                if (ack.Result)
                {
                    Game.UI.Manager.Back();
                }
                else
                {
                    Game.UI.Manager.ShowError(ack.ErrorMessageId);
                }
            });
        };
    }

    private void SetupTimeItem(GenericItemWidget widget, ShopItemDescriptor shopItem)
    {
        // The widget receives the current timer id and is rebound right away.
        widget.Init(shopItem, true, _timerWidget.TimerId);
        widget.MakeBindReadyAndRebindAll();

        widget.AutoApply = false;
        widget.ApplyAction = (ItemId itemId) =>
        {
            // TimerId is read from the timer widget when the item is applied, not when it was set
            // up.
            Game.Rpc.BoostTimer(new BoostRequest
            {
                TimerId = _timerWidget.TimerId,
                InventoryId = itemId.Str
            }).Then(ack =>
            {
                // Tracking runs after any reply, whether it succeeded or failed.
                TrackBoostTimer(_timerWidget.TimerId, itemId);
            });
        };
    }

    private void TrackBoostTimer(TimerId timerId, ItemId itemId)
    {
        var timerInfo = Game.Timers.GetTimerInfo(timerId);
        // Missing timer info after a boost means the timer has ended; the parent window closes if
        // this tab is still active.
        if (timerInfo == null)
        {
            if (gameObject.activeSelf)
            {
                ParentWindow.CloseSelf();
            }
            return;
        }

        switch (timerInfo.TimerKind)
        {
            case TimerKind.HiddenTimer:
                break;
            case TimerKind.BuildTimer:
            {
                var cityCell = Game.State.City.GetCellWithTimer(timerId);
                // Analytics report the level being built, one above the current level.
                AnalyticsContext.LogBuildBoostEvent(cityCell.Building.BuildingType, cityCell.Building.Level + 1, itemId.NumberText);
                break;
            }
            case TimerKind.TrainTimer:
                break;
            case TimerKind.BeastsTrainTimer:
                break;
            case TimerKind.ResearchTimer:
            {
                var research = Game.State.ResearchLab.GetResearchByTimer(timerId);
                // Analytics report the research level in progress, one above the current level.
                AnalyticsContext.LogResearchBoostEvent(research.Research.ResearchId, research.Research.Level + 1, itemId.NumberText);
                break;
            }
            case TimerKind.MarchTimer:
                break;
            case TimerKind.DailyQuestTimer:
                break;
            case TimerKind.DailyQuestRefresh:
                break;
            case TimerKind.CraftTimer:
            {
                var item = Game.Data.GetEquipmentItemDescriptor(Game.State.CraftQueue.CraftingEquipment);
                AnalyticsContext.LogCraftEquipmentBoostEvent(item.CroppedId, item.EquipmentSlot, itemId.NumberText);
                break;
            }
            case TimerKind.HealTimer:
                break;
            case TimerKind.SustainedAttackTimer:
                break;
            case TimerKind.DailyChestReset:
                break;
            case TimerKind.DailyChestOpen:
                break;
            case TimerKind.Vip:
                break;
            case TimerKind.FuseTimer:
                break;
            case TimerKind.CardBoosterTimer:
                break;
            case TimerKind.WaitingForJointAttackStartTimer:
                break;
            case TimerKind.MarchingInJointAttackTimer:
                break;
            // Any timer kind not listed above logs an error.
            default:
                Debug.LogError("timerInfo.TimerKind: ArgumentOutOfRangeException");
                break;
        }
    }

    private void SetupMarchBoosterItem(GenericItemWidget widget, ShopItemDescriptor shopItem)
    {
        widget.Init(shopItem, true);
        widget.AutoApply = false;
        // Buying a march booster only refills the list, so the new count shows. Applying one sends
        // BoostMarch.
        widget.BuyAction = id =>
        {
            RefillItems<ShopItemDescriptor>(
                Game.Data.GetAllShopItems().Where(si => si.Id.StartsWith("CardMarchSpeed")),
                SetupMarchBoosterItem);
        };
        widget.ApplyAction = itemId =>
        {
            // The request uses the descriptor id captured at setup, not the id passed to the
            // action.
            Game.Rpc.BoostMarch(new BoostMarchRequest
            {
                InventoryId = shopItem.Id,
                MarchId = (MarchId) _activateData,
            }).Then(ack =>
            {
                if (ack.Result)
                {
                    // Success refills, which sets the timer widget to the march's current timer
                    // again. Failure closes the parent window.
                    RefillMarchBoostItems();
                }
                else
                {
                    ParentWindow.CloseSelf();
                }
            });
        };
    }

    private void SetupBoosterItem(GenericItemWidget widget, ShopItemDescriptor shopItem)
    {
        widget.InitBooster(shopItem);

        widget.AutoApply = true;
        widget.ApplyAction = itemId =>
        {
            // Both actions first ask CanApplayBoost and send nothing when it answers false.
            Game.State.Boosters.CanApplayBoost(itemId, res =>
            {
                if (res)
                {
                    // ApplyItem spends an owned item by its cropped id. A failure shows the error
                    // but never the gold popup, unlike the buy path.
                    Game.Rpc.ApplyItem(new InventoryItemId {Id = itemId.CroppedId}).Then(result =>
                    {
                        if (result.Result == false)
                        {
                            _notEnoughResources.Play(this);
                            Game.UI.Manager.ShowError(result.ErrorMessageId);
                        }
                        else
                        {
                            AnalyticsContext.LogItemBoughtEvent(shopItem.GoldPrice, Game.State.Inventory.Gold.Count, itemId.Kind, itemId.CroppedId);
                        }
                    });
                }
            });
        };

        widget.BuyAndApplyAction = itemId =>
        {
            Game.State.Boosters.CanApplayBoost(itemId, res =>
            {
                if (res)
                {
                    Game.Rpc.BuyAndApplyItem(new InventoryItemId {Id = itemId.CroppedId}).Then(result =>
                    {
                        if (result.Result == false)
                        {
                            _notEnoughResources.Play(this);
                            if (result.ErrorMessageId == ErrorMessageId.NotEnoughGold)
                            {
                                Game.UI.OpenPopup(PopupId.NotEnoughGoldPopup, itemId);
                            }
                            else
                            {
                                Game.UI.Manager.ShowError(result.ErrorMessageId);
                            }
                        }
                        else
                        {
                            AnalyticsContext.LogItemBoughtEvent(shopItem.GoldPrice, Game.State.Inventory.Gold.Count, itemId.Kind, itemId.CroppedId);
                        }
                    });
                }
            });
        };
    }

    /// <summary>
    /// Unlike RefillItems&lt;TItem&gt;, this reuses widgets already in the container. Each item is
    /// matched by ShopItemId and set up again; items without a widget are skipped and widgets
    /// without an item stay. New widgets are built from the prefab only when the container has
    /// none. TItem must be ShopItemDescriptor, or the cast throws.
    /// </summary>
    private void RefillShopDescriptorItems<TItem>(IEnumerable<TItem> items,
        System.Action<GenericItemWidget, TItem> setupItem)
    {
        SetShopTitle();

        List<GenericItemWidget> existingItems = new List<GenericItemWidget>();
        _itemsContainer.GetComponentsInChildren(existingItems);
        if (existingItems.Count == 0)
        {
            RefillItems(_itemPrefab, items, setupItem);
        }
        else
        {
            foreach (var item in items)
            {
                GenericItemWidget widget =
                    existingItems.Find(w => w.ShopItemId == ((ShopItemDescriptor) (object) item).Id);
                if (widget != null)
                {
                    setupItem(widget, item);
                }
            }
        }

        RebindAll();
    }

    private void RefillItems<TItem>(IEnumerable<TItem> items, System.Action<GenericItemWidget, TItem> setupItem)
    {
        // The title comes from _shopKind, so each caller sets _shopKind before refilling.
        SetShopTitle();

        RefillItems(_itemPrefab, items, setupItem);

        RebindAll();
    }

    private void SubscribeToListeners()
    {
        // Bank subscribes to nothing, and any kind not listed throws ArgumentOutOfRangeException.
        // Every subscription is tied to Lifetime.
        switch (_shopKind)
        {
            case ShopKind.Bank:
                break;
            case ShopKind.VipPoints:
                Game.State.VipStatusManager.ListenVipStatusChange(Lifetime, RebindOnVipStatusChanged);
                Game.State.Inventory.OnListenInventoryChanged(Lifetime, RefillOnInventoryChanged);
                break;
            case ShopKind.VipTime:
                Game.State.VipStatusManager.ListenVipStatusChange(Lifetime, RebindOnVipStatusChanged);
                Game.State.Inventory.OnListenInventoryChanged(Lifetime, RefillOnInventoryChanged);
                break;
            case ShopKind.TimeBoosts:
                if (_activateData is MarchId)
                {
                    Game.State.MapManager.Context.UserMarches.SubscribeOnChanged(Lifetime, RebindOnMarchChanged);
                }
                Game.State.Inventory.OnListenInventoryChanged(Lifetime, RefillOnInventoryChanged);
                break;
            case ShopKind.Resources:
                // Resources uses the requirement-aware handler, which falls back to the general
                // one.
                Game.State.Inventory.OnListenInventoryChanged(Lifetime, RefillOnResourceInventoryChanged);
                break;
            case ShopKind.Boosts:
            case ShopKind.Energy:
            case ShopKind.ItemStore:
            case ShopKind.GemCutter:
            case ShopKind.Landmarks:
                Game.State.Inventory.OnListenInventoryChanged(Lifetime, RefillOnInventoryChanged);
                break;
            case ShopKind.Xp:
                Game.State.Hero.ListenHeroLevelChange(Lifetime, RebindAll);
                Game.State.Inventory.OnListenInventoryChanged(Lifetime, RefillOnInventoryChanged);
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }

        // These extra listeners depend on the activation type, not on the shop kind.
        if (_activateData is TimerId)
        {
            Game.Timers.ListenTimerChange(Lifetime,
                (timer, action) =>
                    CloseShopOnTimerFinished(timer, action));
        }
        if (_activateData is MarchId)
        {
            MarchInfo marchInfo =
                Game.State.MapManager.Context.UserMarches.GetMarchInfo((MarchId)_activateData);
            if (marchInfo != null)
            {
                // Checked once right away, so _lastMarchState records the current state before any
                // change event arrives. If the march is no longer moving, the window steps back
                // instead.
                CloseShopOnMarchFinished(marchInfo);
            }
            Game.State.MapManager.Context.UserMarches.SubscribeOnChanged(Lifetime, CloseShopOnMarchFinished);
        }
        if (_activateData is BoostKind)
        {
            // Each marker change refills from the current _activateData.
            Game.State.Boosters.SubscribeMarkerChanged(Lifetime, data => RefillItems((BoostKind) _activateData));
        }
    }

    private void RebindOnMarchChanged(MarchInfo marchInfo)
    {
        var marchId = _activateData as MarchId;
        // Only changes to the boosted march trigger a rebind.
        if (marchInfo.MarchId.Equals(marchId))
        {
            RebindAll();
        }
    }

    private void RebindOnVipStatusChanged(VipStatus obj)
    {
        RebindAll();
        // At the top VIP level there is no further level to buy toward, so the window steps back.
        if (obj.VipLevel == Game.Data.GetMaxVipLevel())
        {
            Game.UI.Manager.Back();
        }
    }
    
    private void RefillOnResourceInventoryChanged(InventoryItems obj)
    {
        // For each requirement, checks the first changed item of the same kind. If its count
        // reaches the requirement, the requirement is removed from the stored list and the list is
        // refilled, which steps back once nothing is missing. Returning right after Remove stops
        // the foreach from going on over a modified list, which would throw. Otherwise control
        // falls through to the general handler.
        var reqList = _activateData as List<InventoryItem>;

        if (reqList != null)
        {
            foreach (var req in reqList)
            {
                foreach (var calculated in obj.Items)
                {
                    if (req.Kind != calculated.Kind)
                    {
                        continue;
                    }

                    if (calculated.Count >= req.Count)
                    {
                        reqList.Remove(req);
                        
                        RefillItems();
                        return;
                    }

                    // Only the first changed item of the matching kind is checked for each
                    // requirement.
                    break;
                }
            }
        }
        
        RefillOnInventoryChanged(obj);
    }

    private void RefillOnInventoryChanged(InventoryItems list)
    {
        // A change made only of resources is ignored. An empty change also returns here, because
        // All is true for an empty sequence.
        if (list.Items.All(InventoryItemEx.IsResource))
        {
            return;
        }

        // A shop kind with value 4 gives "4;", which IsItemForShop matches against entries equal
        // to "4".
        var filter = (int) _shopKind + ";";
        foreach (var item in Game.Data.GetAllShopItems().Where(i => IsItemForShop(i, filter)))
        {
            foreach (var newItem in list.Items)
            {
                if (item.Id != newItem.Itemid)
                {
                    continue;
                }

                // A changed item that this shop sells refills the list without capturing the timer
                // pivot again. Otherwise only the values rebind.
                RefillItems(false);
                return;
            }
        }
        RebindAll();
    }

    private void CloseShopOnMarchFinished(MarchInfo marchInfo)
    {
        var id = _activateData as MarchId;
        // Events for other marches are ignored.
        if (!marchInfo.MarchId.Equals(id))
        {
            return;
        }

        // While the march moves, the first state seen is stored. A later event with a different
        // state, or with under 2 seconds left, steps back; for example, ToTarget recorded and then
        // Returning. Any other state steps back at once.
        if (marchInfo.MarchState == (int) MarchState.ToTarget || marchInfo.MarchState == (int) MarchState.Returning)
        {
            if (_lastMarchState == null)
            {
                _lastMarchState = (MarchState) marchInfo.MarchState;
            }
            else if (marchInfo.MarchState != (int) _lastMarchState.Value ||
                     marchInfo.TimerInfo.SecondsToFinish() < 2)
            {
                Game.UI.Manager.Back();
            }
        }
        else
        {
            Game.UI.Manager.Back();
        }
    }

    private void CloseShopOnTimerFinished(TimerId timer, TimerManager.TimerAction action)
    {
        // Only the Finished action of the timer shown in the timer widget steps back.
        if (timer.Equals(_timerWidget.TimerId) && action == TimerManager.TimerAction.Finished)
        {
            Game.UI.Manager.Back();
        }
    }

    private void SetShopTitle()
    {
        switch (_shopKind)
        {
            case ShopKind.Boosts:
                // Boosts without a BoostKind argument leave the title unchanged, as do kinds not
                // listed here, such as Bank and ItemStore.
                if (_activateData is BoostKind)
                {
                    var boostKind = (BoostKind) _activateData;
                    string name;
                    // Prefers the "<kind>_CategoryName" term and falls back to "<kind>_Name".
                    if (
                        !LocalizationManager.TryGetTermTranslation(boostKind.ToString() + "_CategoryName",
                            out name))
                    {
                        name = ScriptLocalization.Get(boostKind.ToString() + "_Name");
                    }
                    ParentWindow.SetLocalizedTitle(name);
                }
                break;
            case ShopKind.Resources:
                ParentWindow.SetTitle(_headerKeyResources);
                break;
            case ShopKind.TimeBoosts:
                ParentWindow.SetTitle(_headerKeyTimeBoosts);
                break;
            case ShopKind.Xp:
                ParentWindow.SetTitle(_headerKeyXp);
                break;
            case ShopKind.Energy:
                ParentWindow.SetTitle(_headerKeyEnergy);
                break;
            case ShopKind.VipPoints:
                ParentWindow.SetTitle(_headerKeyVipPoints);
                break;
            case ShopKind.VipTime:
                ParentWindow.SetTitle(_headerKeyVipTime);
                break;
            case ShopKind.GemCutter:
                ParentWindow.SetTitle(_headerKeyGemCutter);
                break;

            case ShopKind.Landmarks:
                ParentWindow.SetLocalizedTitle(ScriptLocalization.BuyLandmarks_Tab);
                break;
        }
    }

    private ItemKind ResourceTypeToKind(ResourceType rt)
    {
        switch (rt)
        {
            case ResourceType.Wood:
                return ItemKind.Wood;
            case ResourceType.Iron:
                return ItemKind.Iron;
            case ResourceType.Food:
                return ItemKind.Food;
            case ResourceType.Gold:
                return ItemKind.Gold;
            case ResourceType.Stone:
                return ItemKind.Stone;
            case ResourceType.Gem:
                return ItemKind.Gem;
            default:
                // Throws for any resource type not mapped above.
                throw new ArgumentOutOfRangeException("rt", rt, null);
        }
    }

    private IEnumerable<ShopItemDescriptor> GetShopItems(ShopKind shop, int tab = 0)
    {
        // This filter has no ';', so an entry matches only when it equals the filter. With a tab,
        // the filter is "shop_tab".
        var filter = ((int)shop) + string.Empty;
        // Shop 3 with tab 2 gives "3_2", which matches only an entry "3_2".
        if (tab != 0)
        {
            filter = filter + "_" + tab;
        }
        
        // The filter runs lazily, each time the result is enumerated.
        return Game.Data.GetAllShopItems().Where(si => IsItemForShop(si, filter));
    }
    
    /// <summary>
    /// Matches filter against the ';'-separated entries of si.Shop. An entry matches only when each
    /// of its characters equals the filter character at the same position, so the entry must be the
    /// filter itself, or the filter without its trailing ';'. Example: Shop "3;12;" with filter "12" matches the second
    /// entry; with filter "1" nothing matches. A trailing ';' is required for the last entry to
    /// count, because a match is reported only when a ';' is reached.
    /// </summary>
    public static bool IsItemForShop(ShopItemDescriptor si, string filter)
    {
        var shopsString = si.Shop;
        // Stays true while the current entry matches the filter character by character, and is
        // reset at each ';'.
        var isContains = true;
        var curFilterSymbol = 0;
        for (var curShopSymbol = 0; curShopSymbol < shopsString.Length; curShopSymbol++, curFilterSymbol++)
        {
            var spySymbol = shopsString[curShopSymbol];
            if (spySymbol == ';')
            {
                // At the end of an entry it matches if every character matched and the filter is
                // used up or continues only with ';'. An entry shorter than the filter, such as
                // "1" against "12", fails here.
                if (isContains && (curFilterSymbol >= filter.Length || filter[curFilterSymbol] == ';'))
                {
                    return true;
                }
                // Set to -1 because the loop increment brings it to 0 for the first character of
                // the next entry.
                curFilterSymbol = -1;
                isContains = true;
            }
            else if (curFilterSymbol >= filter.Length || spySymbol != filter[curFilterSymbol])
            {
                // A longer entry, such as "12_3" against "12", fails once it runs past the filter.
                isContains = false;
            }
        }

        // An empty Shop string also ends here.
        return false;
    }
}
