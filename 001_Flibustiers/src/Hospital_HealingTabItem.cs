/*
 * Represents one unit type in the healing list: it holds the troop, its full amount, the current
 * selection and a right limit that caps how far the slider may go. Slider moves and typed counts
 * are both clamped to that limit. Slider moves are reported to the owning tab through
 * OnCountChange, while SetSliderSelected and SetSliderRightLimit let the tab set values directly
 * without any callback.
 */
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using BelneVo.Flibustiers.Common.Api;
using System;
using Binding;
using UnityEngine;
using UnityEngine.UI;

public class Hospital_HealingTabItem : APropertyBindableBehaviour
{
    public Action<Slider> OnCountChange;

    [Bindable]
    private string WarriorName => CurrentTroop.CombatUnitType.GetLocalizedName();

    [Bindable]
    private AsyncSprite WarriorSprite => IconPreloader.LoadIcon(CurrentTroop.CombatUnitType, false);

    [BindableDesc("you have : {0}")]
    [Bindable]
    private string AvailableCount(string localizationId)
    {
        return string.Format(I2.Loc.ScriptLocalization.Get(localizationId), AmountToHeal.ToCommaString());
    }

    [Bindable]
    private string AvailableCountText(string localizationId)
    {
        // Passes an empty argument so only the localized template text appears, without the
        // number.
        return string.Format(I2.Loc.ScriptLocalization.Get(localizationId), string.Empty);
    }

    [Bindable]
    private string AvailableCountValue
    {
        get { return AmountToHeal.ToCommaString(); }
    }

    [Bindable]
    private string SelectedCount
    {
        get { return SelectedToHeal.ToCommaString(); }
        set
        {
            // A failed parse leaves zero; the value is then clamped between zero and the right
            // limit and set without raising OnCountChange.
            long typedCount = 0;
            long.TryParse(value, out typedCount);
            SetSliderSelected((ulong)Mathf.Max(0f, Mathf.Min(typedCount, RightLimitValue)));
        }
    }

    [Bindable]
    private float SelectedSladerValue
    {
        get { return SelectedToHeal; }
    }

    [Bindable]
    private float MaxSladerValue
    {
        // The slider range spans the full amount; the right limit is enforced in
        // OnCountSliderChangeValue instead.
        get { return AmountToHeal; }
    }

    private ulong _rightLimitValue;
    public ulong AmountToHeal { get; private set; }
    public ulong SelectedToHeal { get; private set; }
    public Troop CurrentTroop { get; private set; }
    public ulong RightLimitValue
    {
        get { return _rightLimitValue; }
        set { _rightLimitValue = value; }
    }

    public void Initialize(Troop troop, ulong healingCount)
    {
        CurrentTroop = troop;
        AmountToHeal = troop.Amount;
        // The limit starts at the full amount, and the selection is seeded with the amount already
        // healing.
        _rightLimitValue = AmountToHeal;
        SelectedToHeal = healingCount;
        RebindAll();
    }

    public void OnCountSliderChangeValue(Slider sender)
    {
        // The clamped value is written back to the slider before the tab is notified, and the tab
        // then resets every row's limit.
        if (sender.value >= RightLimitValue)
            sender.value = RightLimitValue;
        SelectedToHeal = (ulong)sender.value;
        if (OnCountChange != null)
            OnCountChange(sender);
        RebindAll();
    }

    public void SetSliderRightLimit(ulong _remainCount)
    {
        // The row may go up to its selection plus the allowance, but never past its amount.
        // Example: amount 100, selection 30 and allowance 50 give 80; an allowance of 80 gives
        // 100.
        if (AmountToHeal - SelectedToHeal <= _remainCount)
            RightLimitValue = AmountToHeal;
        else
            RightLimitValue = SelectedToHeal + _remainCount;
    }

    public void SetSliderSelected(ulong count)
    {
        SelectedToHeal = count;
        RebindAll();
    }

    public void OnKillClick()
    {
        Game.UI.OpenPopup(PopupId.KillWoundedPopUp, CurrentTroop);
    }
}
