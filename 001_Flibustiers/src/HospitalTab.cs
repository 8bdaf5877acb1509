/*
 * Lists the player's dead troops as resurrection rows, lets the player choose a count per row, and
 * sends the whole selection as one gold resurrection request. Renew takes the dead army from the
 * user state, sorts it, rebuilds the rows and recounts the total dead. Each row gets its own gold
 * price from the requirements manager and reports slider moves through OnCountChange. The tab then
 * re-sums the selected count and cost across all rows. After a request is sent, the list is
 * rebuilt from the army state.
 */
using System;
using System.Collections.Generic;
using Binding;
using Flibustiers.Client.Assets.Scripts.Enums;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Core;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts.Analytics;
using Flibustiers.Client.System.Scripts.Components.GUI;
using I2.Loc;
using BelneVo.Flibustiers.Common;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.RequirementsSystem;
using UnityEngine;
using UnityEngine.UI;
using Flibustiers.Client.System.Scripts;
using System.Linq;
using DataFormatEx = Flibustiers.Client.System.Core.Extensions.DataFormatEx;
using static Flibustiers.Client.Assets.System.Core.Game;

public class Hospital_ResurrectionTab : AnItemsTab
{
    [SerializeField]
    private Hospital_ResurrectionTabItem _itemPrefab;

    /// <summary>
    /// Replaced on every Renew with the sorted copy, so row order follows unit kind and then tier.
    /// </summary>
    private List<Troop> deadArmy;

    /// <summary>
    /// Rows in the same order as deadArmy; OnSliderChanged and Resurrect both iterate this list, so
    /// it must be cleared together with the container.
    /// </summary>
    private readonly List<Hospital_ResurrectionTabItem> _units = new List<Hospital_ResurrectionTabItem>();

    /// <summary>
    /// Total dead troops across all rows, accumulated one row at a time by OnItemInited.
    /// </summary>
    private ulong _countTotal;
    private ulong _countSelected;

    [Bindable]
    private bool HaveWarriorsForRessurection => _countTotal != 0;

    [Bindable]
    private string SelectedAndTotalLabel => $"{_countSelected.ToCommaString()}/{_countTotal.ToCommaString()}";

    private ulong _costInGold;

    [Bindable]
    private string GoldCostLabel => _costInGold.ToCommaString();

    [Bindable]
    private bool AllSelected => _countTotal == _countSelected;

    /// <summary>
    /// Both counts are converted to float before dividing, so 250 selected of 1000 gives 0.25
    /// instead of an integer 0.
    /// </summary>
    [Bindable]
    private float SelectedProgress => (float)_countSelected / _countTotal;

    private bool _needResetScroll;

    [Bindable]
    private bool IsBuilding => ParentWindow.WindowType == TutorialWindowKind.Hospital;

    /// <summary>
    /// The first activation only sets a flag; the scroll reset itself happens in OnEnable. The army
    /// listener is bound to Lifetime and rebuilds the list whenever the army changes.
    /// </summary>
    protected override void ActivateCore(object data)
    {
        if (IsFirstTimeOpened)
        {
            _needResetScroll = true;
            IsFirstTimeOpened = false;
        }

        State.UserArmy.ListenArmyChange(Lifetime, x => Renew());

        Renew();
        State.BankOffersManager.RegisterTriggeredOffer(TriggeredOfferType.ArmyResurrection);
    }

    private void OnEnable()
    {
        if (_needResetScroll)
        {
            // The reset waits for the end of the frame in a coroutine instead of running inside
            // OnEnable.
            StartCoroutine(WaitEndFrameAndResetScrollPosition(true));
            _needResetScroll = false;
        }
    }

    private void Renew()
    {
        // The totals must be zeroed first because OnItemInited adds to _countTotal for every row
        // rebuilt below; every row's selection is also lost here.
        _countSelected = 0;
        _countTotal = 0;
        _costInGold = 0;

        deadArmy = State.UserArmy.DeadArmy;
        deadArmy = deadArmy.OrderBy(t => t.CombatUnitType.Kind)
                .ThenBy(t => t.CombatUnitType.GetTier()).ToList();
        _units.Clear();
        ClearContainer(_itemsContainer);
        // OnItemInited runs as the per-item callback for each dead troop, which is where rows are
        // wired and counted.
        FillItems(_itemsContainer, _itemPrefab, deadArmy, OnItemInited);

        RebindAll();
    }

    private void OnItemInited(Hospital_ResurrectionTabItem item, Troop troop)
    {
        // The price is requested for 100 units and scaled by 0.01 to give the per-unit value
        // passed to the row; a GoldPrice of 250 becomes 2.5 per unit.
        ValidationResult result = Flibustiers.Client.Assets.System.Core.Game.RequirementsManager.ValidateCombatUnitRequirementForResurrect(new List<Troop>
        {
            new Troop(troop.CombatUnitType, 100),
        }, TimeSource.Now);
        float discount = result.GoldPrice * 0.01f;

        item.Initialize(troop, discount);
        // Only slider moves on the row invoke this handler; SelectAll and DeselectAll re-sum
        // explicitly instead.
        item.OnCountChange += OnSliderChanged;
        _units.Add(item);

        _countTotal += troop.Amount;
    }

    /// <summary>
    /// Rebuilds both sums from scratch across every row, so it stays correct no matter which row
    /// changed.
    /// </summary>
    private void OnSliderChanged()
    {
        _countSelected = 0;
        _costInGold = 0;
        _units.ForEach(u =>
        {
            _countSelected += u.SelectedToResurrect;
            _costInGold += u.TotalCostToResurrectInGold;
        });

        RebindAll();
    }

    /// <summary>
    /// Rows change their selection and gold cost here without raising OnCountChange, so the tab's
    /// selected and cost totals are rebuilt once afterwards.
    /// </summary>
    public void SelectAll()
    {
        _units.ForEach(u =>
        {
            u.SelectAll();
        });

        OnSliderChanged();
    }

    public void DeselectAll()
    {
        // Each row zeroes its own cost, and OnSliderChanged then brings the tab totals back to
        // zero.
        _units.ForEach(u =>
        {
            u.DeselectAll();
        });

        OnSliderChanged();
    }

    public void Resurrect()
    {
        var request = new MultipleTroopsRequest();
        var listSelected = new List<Troop>();
        // Adds one entry per row, including rows with nothing selected.
        _units.ForEach(u =>
        {
            listSelected.Add(new Troop(u.CurrentTroop.CombatUnitType, u.SelectedToResurrect));
        });

        ulong count = 0;
        listSelected.ForEach(ls => count += ls.Amount);

        // When nothing is selected in any row, no request, analytics event or rebuild happens.
        if (count == 0)
        {
            return;
        }

        request.Troops = listSelected;

        InputEventScript.ResurectTroops(request);

        SendAnalytics(request.Troops, ActionKind.ForGold);

        // Rebuilds the rows from the user's DeadArmy and clears every selection.
        Renew();
    }

    private void SendAnalytics(List<Troop> troops, ActionKind actionKind)
    {
        // Logs one E_ArmyResurrect event per entry, with its amount, unit kind and tier, under the
        // given action kind.
        troops.ForEach(item =>
        {
            AnalyticsContext.LogArmyEvent("E_ArmyResurrect", item.Amount, item.CombatUnitType.Kind, item.CombatUnitType.GetTier(), actionKind);
        });
    }
}

/// <summary>
/// One dead-troop row with a bounded count selector. Each selection change asks the requirements
/// manager for a new total gold price. Slider moves are reported to the owning tab through
/// OnCountChange.
/// </summary>
public class Hospital_ResurrectionTabItem : APropertyBindableBehaviour
{
    [Bindable]
    private string WarriorName => CurrentTroop.CombatUnitType.GetLocalizedName();

    [Bindable]
    private AsyncSprite WarriorSprite => IconPreloader.LoadIcon(CurrentTroop.CombatUnitType);


    [Bindable(ReturnType = typeof(CombatUnitTier))]
    public Enum UnitTier => (CombatUnitTier)(CurrentTroop == null ? 0 : CurrentTroop.CombatUnitType.GetTier());

    [Bindable]
    private string ResurrectCostPerUnitInGold => UnitCostToResurrectInGold.ToCommaString();
    [Bindable]
    private string ResurrectCostTotalInGold => TotalCostToResurrectInGold.ToCommaString();

    public ulong AmountToResurrect { get; private set; }

    public ulong SelectedToResurrect { get; private set; }

    /// <summary>
    /// Display-only per-unit value from the tab; TotalCostToResurrectInGold is priced by the
    /// requirements manager, not by multiplying this value.
    /// </summary>
    public float UnitCostToResurrectInGold { get; private set; }

    public ulong TotalCostToResurrectInGold { get; private set; }

    public Troop CurrentTroop { get; private set; }

    [Bindable]
    private bool CanIncrease => SelectedToResurrect != AmountToResurrect;

    [Bindable]
    private bool CanDecrease => SelectedToResurrect != 0;

    [BindableDesc("you have : {0}")]
    [Bindable]
    private string AvailableCount(string localizationId) => string.Format(
       ScriptLocalization.Get(localizationId),
       AmountToResurrect.ToCommaString()
    );
    [Bindable]
    private string AvailableCountText(string localizationId) => string.Format(
        ScriptLocalization.Get(localizationId),
        string.Empty
    );
    [Bindable]
    private string AvailableCountValue => AmountToResurrect.ToCommaString();

    [Bindable]
    private string SelectedCount
    {
        get => SelectedToResurrect.ToCommaString();
        set
        {
            // If parsing fails, the value stays 0. The result is clamped to the range 0 through
            // AmountToResurrect, so with 40 dead, "-5" gives 0 and "999" gives 40.
            long parseValue = 0;
            Int64.TryParse(value, out parseValue);
            // Mathf.Max and Mathf.Min take float arguments here, so the clamp runs in float before
            // the cast back to ulong.
            SelectedToResurrect = (ulong)Mathf.Min(Mathf.Max(parseValue, 0), AmountToResurrect);
            // Only the slider binding is notified; the total cost and the tab totals are not
            // recomputed in this setter.
            RaisePropertyChanged(nameof(SelectedSlider));
        }
    }

    [Bindable]
    private float SelectedSlider => SelectedToResurrect;
    [Bindable]
    private float MaxValueSlider => AmountToResurrect;

    /// <summary>
    /// Invoked only from OnCountSliderChangeValue.
    /// </summary>
    public Action OnCountChange;

    public void Initialize(Troop troop, float costInGold)
    {
        CurrentTroop = troop;
        AmountToResurrect = troop.Amount;
        UnitCostToResurrectInGold = costInGold;
        RebindAll();
    }

    public void OnCountSliderChangeValue(Slider sender)
    {
        // The slider's float value is truncated to a whole troop count.
        SelectedToResurrect = (ulong)sender.value;
        UpdateTotalCost();

        // The cost is updated before the tab is notified, because the tab reads
        // TotalCostToResurrectInGold while re-summing.
        OnCountChange?.Invoke();

        RebindAll();
    }

    public void SelectAll()
    {
        SelectedToResurrect = AmountToResurrect;
        UpdateTotalCost();
        RebindAll();
    }

    public void DeselectAll()
    {
        // The cost is zeroed directly instead of being priced through the requirements manager.
        SelectedToResurrect = 0;
        TotalCostToResurrectInGold = 0;
        RebindAll();
    }

    private void UpdateTotalCost()
    {
        // Prices exactly the selected amount of this unit type at the current time source instant.
        ValidationResult result = Flibustiers.Client.Assets.System.Core.Game.RequirementsManager.ValidateCombatUnitRequirementForResurrect(new List<Troop>
        {
            new Troop(CurrentTroop.CombatUnitType, SelectedToResurrect),
        }, TimeSource.Now);
        TotalCostToResurrectInGold = result.GoldPrice;
    }
}
