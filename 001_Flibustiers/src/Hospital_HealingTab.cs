/*
 * Drives the hospital healing tab: it reads the player's wounded and healing troops, builds one
 * slider row per unit type, and turns the rows' selections into a heal request. Army-change
 * notifications run CheckForHealTimer and then Renew, which recomputes the totals and rebuilds the
 * rows. Each row reports slider moves back through OnCounterChange, which asks the requirements
 * manager for time, gold and resource costs and narrows every row's slider limit so the selection
 * stays within hospital capacity. The bindable properties read these cached totals and costs, so
 * every path that changes them ends with RebindAll. Heal and HealForGold send only rows with a
 * nonzero selection.
 */
using Flibustiers.Client.Assets.System.Core;
using static Flibustiers.Client.Assets.System.Core.Game;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts;
using Flibustiers.Client.System.Scripts.Analytics;
using Flibustiers.Client.System.Scripts.Components.GUI;
using BelneVo.Flibustiers.Common.Api;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Flibustiers.Client.System.Scripts;

public class Hospital_HealingTab : AnItemsTab
{
    [SerializeField]
    private Hospital_HealingTabItem _itemPrefab;
    [SerializeField]
    private Flibustiers.Client.System.Scripts.Components.TimerWidget _healingTimerProgressBar;

    /// <summary>
    /// Time and gold for the current selection, filled from the requirements result in
    /// OnCounterChange.
    /// </summary>
    private ulong _timeForHealInSec;
    private ulong _goldPriceForHeal;

    /// <summary>
    /// Troop counts for all wounded, the sum selected across rows, and all troops already healing;
    /// Renew resets all three and OnCounterChange re-sums the selection.
    /// </summary>
    private ulong _woundedTotal;
    private ulong _woundedSelected;
    private ulong _healingTotal;

    /// <summary>
    /// Resource costs of the current selection; ResetCost zeroes them and ShowResourcesRequirement
    /// fills them.
    /// </summary>
    private ulong _foodCost;
    private ulong _lumebrCost;
    private ulong _ironCost;
    private ulong _stoneCost;

    // Need when activit not opened. Scroll container to top position after hierarchy rebuild.
    private bool _needResetScroll;
    /// <summary>
    /// Army lists cached by the last Renew; while either is null, activation forces a full rebuild.
    /// </summary>
    private List<Troop> _woundedArmy;
    private List<Troop> _healingArmy;

    [Binding.Bindable]
    private string WoundedProgressLabel
    {
        get { return $"{DataFormatEx.ToCommaString(_woundedTotal)}/{DataFormatEx.ToCommaString(HospitalCapacity)}"; }
    }

    [Binding.Bindable]
    private float HospitalCapacity
    {
        // Capacity is read from the current boost value on each access, so it follows boost
        // changes without being cached.
        get { return State.BoostsBag.GetCurrentValue(BoostKind.HospitalCapacityValue); }
    }

    [Binding.Bindable]
    private float WoundedTotal
    {
        get { return _woundedTotal; }
    }

    [Binding.Bindable]
    private float WoundedTotalProgress
    {
        // Float division of the wounded count by capacity, e.g. 150 wounded with capacity 300
        // gives 0.5; it goes above 1 when the wounded exceed capacity.
        get { return _woundedTotal / HospitalCapacity; }
    }

    [Binding.Bindable]
    private float WoundedSelected
    {
        get { return _woundedSelected; }
    }

    [Binding.Bindable]
    private string TimeForHeal
    {
        get { return _timeForHealInSec.ToTimeString(false); }
    }

    [Binding.Bindable]
    private string GoldCostForHeal
    {
        get { return _goldPriceForHeal.ToCommaString(); }
    }

    [Binding.Bindable]
    private bool HaveWounded
    {
        get { return _woundedTotal != 0; }
    }

    [Binding.Bindable]
    private bool IsHealingProcess { get; set; }

    [Binding.Bindable]
    private bool SelectAllBtnIsInteractable { get; set; }

    /// <summary>
    /// While troops are healing the title shows the healing count; otherwise it shows the number
    /// selected, using a different localized template.
    /// </summary>
    [Binding.Bindable]
    private string TitleHealingCost => (_healingTotal > 0)
        ? string.Format(I2.Loc.ScriptLocalization.Get("TitleHealingProgress"), _healingTotal.ToCommaString())
        : string.Format(I2.Loc.ScriptLocalization.Get("TitleHealingCost"), _woundedSelected.ToCommaString());

    [Binding.Bindable]
    private string TitleHealingProgress => string.Format(I2.Loc.ScriptLocalization.Get("TitleHealingProgress"), _healingTotal.ToCommaString());

    [Binding.Bindable]
    private string FoodCost
    {
        get { return _foodCost.ToResourceString(false); }
    }

    [Binding.Bindable]
    private string LumberCost
    {
        get { return _lumebrCost.ToResourceString(false); }
    }

    [Binding.Bindable]
    private string IronCost
    {
        get { return _ironCost.ToResourceString(false); }
    }

    [Binding.Bindable]
    private string StoneCost
    {
        get { return _stoneCost.ToResourceString(false); }
    }

    [Binding.Bindable]
    private bool FoodIsEnough
    {
        // Each flag compares the selection's cost with the player's stock; the resource click
        // handlers open the shop only when the matching flag is false.
        get { return _foodCost <= State.Inventory.GetResource(ResourceType.Food); }
    }

    [Binding.Bindable]
    private bool LumberIsEnough
    {
        get { return _lumebrCost <= State.Inventory.GetResource(ResourceType.Wood); }
    }

    [Binding.Bindable]
    private bool IronIsEnough
    {
        get { return _ironCost <= State.Inventory.GetResource(ResourceType.Iron); }
    }

    [Binding.Bindable]
    private bool StoneIsEnough
    {
        get { return _stoneCost <= State.Inventory.GetResource(ResourceType.Stone); }
    }

    public override void Open()
    {
        OpenWindow(null);
    }

    protected override void ActivateCore(object data)
    {
        // A full rebuild runs on first activation or when the row amounts no longer add up to the
        // wounded army; otherwise the existing rows are kept and only rebound.
        if (_woundedArmy == null || _healingArmy == null || NeedRefresh())
        {
            // Costs are cleared before the rebuild because Renew resets the selection to zero
            // without recomputing them.
            ResetCost();
            // The listener is tied to the tab's Lifetime, and calling OnArmyChanged(null) fills
            // the rows at once instead of waiting for the first notification.
            State.UserArmy.ListenArmyChange(Lifetime, OnArmyChanged);
            OnArmyChanged(null);
            if (IsFirstTimeOpened)
            {
                // On the first open the scroll is reset now and flagged again, so OnEnable can
                // repeat the reset once the layout has been rebuilt.
                ResetScrollPosition(true);
                _needResetScroll = true;
                IsFirstTimeOpened = false;
            }
        }
        else
        {
            State.UserArmy.ListenArmyChange(Lifetime, OnArmyChanged);
            RebindAll();
        }
    }

    private void OnEnable()
    {
        // Waits for the end of the frame so the reset runs after the hierarchy rebuild; the flag
        // is cleared so it happens only once.
        if (_needResetScroll)
        {
            StartCoroutine(WaitEndFrameAndResetScrollPosition(true));
            _needResetScroll = false;
        }
    }

    private bool NeedRefresh()
    {
        // Collects rows including inactive ones and compares the sum of their amounts, each cast
        // to int, with the summed wounded army; any difference means the rows are stale.
        var items = new List<Hospital_HealingTabItem>();
        _itemsContainer.GetComponentsInChildren(true, items);

        var itemsSum = items.Sum(t => (int)t.CurrentTroop.Amount);
        var troopsSum = State.UserArmy.WoundedArmy.Sum(t => (int)t.Amount);

        return itemsSum != troopsSum;
    }

    private void OnArmyChanged(CityArmyChangedNotification n)
    {
        // The timer is checked before Renew so the healing flag is already current when Renew
        // rebinds.
        CheckForHealTimer();
        Renew();
    }

    private void CheckForHealTimer()
    {
        // Takes the first timer of the heal kind; if one exists, the progress bar is attached to
        // it by id.
        var healTimer = Game.Timers.GetAllTimers().Find(t => t.TimerKind == TimerKind.HealTimer);
        IsHealingProcess = healTimer != null;
        if (IsHealingProcess)
            _healingTimerProgressBar.Initialize(healTimer.Id);
    }

    private void Renew()
    {
        // Keeps references to the army lists, which OnContentItemInited later searches for healing
        // amounts.
        _woundedArmy = State.UserArmy.WoundedArmy;
        _healingArmy = State.UserArmy.HealingArmy;

        // The selection restarts at zero because the rows are about to be cleared and rebuilt.
        _woundedSelected = 0;
        _woundedTotal = 0;
        _woundedArmy.ForEach(t => _woundedTotal += t.Amount);

        _healingTotal = 0;
        _healingArmy.ForEach(t => _healingTotal += t.Amount);

        // Select all is enabled only when there is at least one wounded troop.
        SelectAllBtnIsInteractable = _woundedTotal != 0;

        ClearContainer(_itemsContainer);
        FillArmyItems(_woundedArmy, _healingArmy);

        // Binding is prepared on the first pass; later passes only rebind.
        if (ReadyForBind)
            RebindAll();
        else
            MakeBindReadyAndRebindAll();
    }

    private void FillArmyItems(List<Troop> wounded, List<Troop> healing)
    {
        // Merges wounded and healing troops by unit type and orders them by kind, then tier, one
        // item per unit type.
        FillItems(_itemPrefab, wounded
            .Union(healing)
            .GroupBy(item => item.CombatUnitType, (type, troops) => new Troop
            {
                CombatUnitType = type,
                Amount = (ulong)troops.Sum(troop => (int)troop.Amount)
            })
            .OrderBy(a => a.CombatUnitType.Kind)
            .ThenBy(a => a.CombatUnitType.GetTier()), OnContentItemInited);
    }

    private void OnContentItemInited(Hospital_HealingTabItem item, Troop troop)
    {
        // Matches on unit kind and tier, so the healing troop of the same unit type seeds the
        // item's selection.
        var healingTroopCount = _healingArmy.Find(ht => ht.CombatUnitType.Kind == troop.CombatUnitType.Kind
            && ht.CombatUnitType.GetTier() == troop.CombatUnitType.GetTier());
        item.Initialize(troop, healingTroopCount == null ? 0 : healingTroopCount.Amount);
        // The tab subscribes to each new row so any slider move recomputes the costs.
        item.OnCountChange += OnCounterChange;
    }

    private void OnCounterChange(Slider lastChangedSlider)
    {
        // All derived values restart from zero and are summed again from the rows, so no stale
        // selection carries over.
        _timeForHealInSec = 0;
        _goldPriceForHeal = 0;
        _woundedSelected = 0;

        var selectedTroops = GetSelectedTroops();
        _itemsContainer
            .GetComponentsInChildren<Hospital_HealingTabItem>()
            .ToList()
            .ForEach(u => { _woundedSelected += u.SelectedToHeal; });

        // Costs for the selected troops come from the requirements manager at the current time;
        // the resource list is then unpacked and the slider limits narrowed before rebinding.
        var requirements = Game.RequirementsManager.ValidateCombatUnitRequirementForHeal(selectedTroops, Game.TimeSource.Now);
        _timeForHealInSec = requirements.TimeInSecs;
        _goldPriceForHeal = requirements.GoldPrice;
        ShowResourcesRequirement(requirements.ResourcePrice.Items);
        // Limits are applied after the new selection sum is known, because each row's remaining
        // allowance depends on it.
        SetCountSlidersLimits();

        RebindAll();
    }

    private List<Troop> GetSelectedTroops()
    {
        // Builds one troop per row with a nonzero selection, in child order; rows at zero are left
        // out, so an all-zero selection gives an empty list.
        var resultTroops = new List<Troop>();
        _itemsContainer
            .GetComponentsInChildren<Hospital_HealingTabItem>()
            .ToList()
            .ForEach(u =>
            {
                if (u.SelectedToHeal > 0)
                    resultTroops.Add(new Troop(u.CurrentTroop.CombatUnitType, u.SelectedToHeal));
            });

        return resultTroops;
    }

    private void ShowResourcesRequirement(List<InventoryItem> inventoryList)
    {
        // The four costs are cleared before each update, so a kind missing from the list shows
        // zero.
        ResetCost();

        foreach (var inventory in inventoryList)
        {
            // Kinds other than these four are ignored.
            switch (inventory.Kind)
            {
                case ItemKind.Food:
                    _foodCost = inventory.Count;
                    break;
                case ItemKind.Wood:
                    _lumebrCost = inventory.Count;
                    break;
                case ItemKind.Iron:
                    _ironCost = inventory.Count;
                    break;
                case ItemKind.Stone:
                    _stoneCost = inventory.Count;
                    break;
            }
        }
    }

    private void ResetCost()
    {
        _foodCost = 0;
        _lumebrCost = 0;
        _ironCost = 0;
        _stoneCost = 0;
    }

    private void SetCountSlidersLimits()
    {
        // Caps the pool at hospital capacity, then subtracts what is already picked. Example: 500
        // wounded, capacity 300, 120 selected gives 180 left for every slider. If the selection
        // ever exceeds that minimum, nothing is left.
        var _cappedPool = (ulong)Mathf.Min(_woundedTotal, HospitalCapacity);
        var _remainCount = _cappedPool > _woundedSelected ? _cappedPool - _woundedSelected : 0UL;
        _itemsContainer
            .GetComponentsInChildren<Hospital_HealingTabItem>()
            .ToList()
            .ForEach(u => { u.SetSliderRightLimit(_remainCount); });
    }

    /// <summary>
    /// Fills rows greedily in child order up to hospital capacity. Example: capacity 300 and rows
    /// of 200, 150 and 50 give selections 200, 100 and 0. Limits are first widened to each row's
    /// full amount so earlier limits do not block the fill. SetSliderSelected does not raise
    /// OnCountChange, so the selected total and costs are not recomputed here.
    /// </summary>
    public void SelectAll()
    {
        var remainCount = (ulong)HospitalCapacity;
        var savedCounters = _itemsContainer
            .GetComponentsInChildren<Hospital_HealingTabItem>()
            .ToList();
        savedCounters.ForEach(u => { u.SetSliderRightLimit(u.AmountToHeal); });

        foreach (var item in savedCounters)
        {
            if (remainCount > item.CurrentTroop.Amount)
            {
                item.SetSliderSelected(item.CurrentTroop.Amount);
                remainCount -= item.CurrentTroop.Amount;
            }
            else if (remainCount > 0)
            {
                item.SetSliderSelected(remainCount);
                remainCount = 0;
            }
            else
            {
                item.SetSliderSelected(0);
            }
        }

        // Each row's own selection is passed as its allowance, so its limit becomes twice the
        // selection capped at its amount: 200 of 200 stays 200, 100 of 150 becomes 150, and 0 of
        // 50 becomes 0.
        savedCounters.ForEach(u => { u.SetSliderRightLimit(u.SelectedToHeal); }); ;
    }

    public void Heal()
    {
        var request = new MultipleTroopsRequest();
        request.Troops = GetSelectedTroops();
        // Nothing is sent when no row has a selection.
        if (request.Troops.Count == 0)
            return;

        // The request is sent for resources, then one analytics event is logged per troop;
        // HealForGold below differs only in the action kind.
        InputEventScript.HealTroops(request, ActionKind.ForResources);
        SendAnalytics(request.Troops, ActionKind.ForResources);
    }

    public void HealForGold()
    {
        var request = new MultipleTroopsRequest();
        request.Troops = GetSelectedTroops();
        if (request.Troops.Count == 0)
            return;

        InputEventScript.HealTroops(request, ActionKind.ForGold);
        SendAnalytics(request.Troops, ActionKind.ForGold);
    }

    private void SendAnalytics(List<Troop> troops, ActionKind actionKind)
    {
        troops.ForEach((item) =>
        {
            // Each event carries the amount, unit kind, tier and whether resources or gold were
            // used.
            AnalyticsContext.LogArmyEvent("E_ArmyHeal", item.Amount, item.CombatUnitType.Kind, item.CombatUnitType.GetTier(), actionKind);
        });
    }

    public void OnFoodClick()
    {
        // The shop opens on the matching resource only when the stock is short; otherwise the
        // click does nothing.
        if (!FoodIsEnough)
            Game.UI.Manager.GetTab<PurchaseShopItemsTab>(WindowId.PurchaseShopItems).Open(ResourceType.Food);
    }

    public void OnWoodClick()
    {
        if (!LumberIsEnough)
            Game.UI.Manager.GetTab<PurchaseShopItemsTab>(WindowId.PurchaseShopItems).Open(ResourceType.Wood);
    }

    public void OnStoneClick()
    {
        if (!StoneIsEnough)
            Game.UI.Manager.GetTab<PurchaseShopItemsTab>(WindowId.PurchaseShopItems).Open(ResourceType.Stone);
    }

    public void OnIronClick()
    {
        if (!IronIsEnough)
            Game.UI.Manager.GetTab<PurchaseShopItemsTab>(WindowId.PurchaseShopItems).Open(ResourceType.Iron);
    }
}
