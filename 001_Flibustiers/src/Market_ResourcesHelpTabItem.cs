/*
 * One resource row of the help tab: a slider and text box for choosing how much of one resource to
 * send. The amount is bounded by the smaller of the owned amount and the tab's capacity. User
 * edits through the slider are reported to the tab's callback. Changes the tab makes through
 * SelectedValue or SetSliderValue are not reported, which keeps the tab's rebalancing from
 * looping. Initialize must run before binding, since the bindables read the inventory item and
 * item id it sets.
 */
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts;
using BelneVo.Flibustiers.Common.Api;
using System;
using UnityEngine;
using UnityEngine.UI;

public class Market_ResourcesHelpTabItem : Binding.APropertyBindableBehaviour
{
    protected ulong _maxValue;
    protected ulong _selected;
    protected ulong _maxToSend;
    /// <summary>
    /// Set by Initialize and called only from OnSliderValueChanged.
    /// </summary>
    protected Action<Market_ResourcesHelpTabItem> _OnValueChange;
    protected ResourceType _resource;
    protected InventoryItem _inventoryItem;
    protected ItemId _itemId;
    /// <summary>
    /// True only during SetSliderValue, so OnSliderValueChanged ignores slider events raised by
    /// that update.
    /// </summary>
    protected bool _ignoreValueChanged;

    [Binding.Bindable]
    private AsyncSprite Icon { get { return IconPreloader.LoadIcon(_itemId); } }
    [Binding.Bindable]
    private string Name { get { return _itemId.GetLocalizedName(); } }
    [Binding.Bindable]
    private float MaxValue { get { return _maxValue; } }
    [Binding.Bindable]
    private bool CanIncrease { get { return _selected < MaxValue; } }
    [Binding.Bindable]
    private bool CanDecrease { get { return _selected != 0; } }
    [Binding.Bindable]
    private float Selected
    {
        get { return _selected; }
        set 
        {
            _selected = (ulong)value;
            RebindAll();
        }
    }

    [Binding.Bindable]
    private string SelectedText
    {
        get
        {
            return _selected.ToCommaString();
        }
        set
        {
            long zelected = 0;
            // Separators are stripped and a failed parse leaves 0, so "1,250" becomes 1250 and
            // "abc" becomes 0. The result is then clamped to the range 0 to _maxValue.
            value = value.Replace(".", string.Empty).Replace(",", string.Empty);
            long.TryParse(value, out zelected);

            Selected = Mathf.Clamp(zelected, 0, _maxValue);
        }
    }

    [Binding.Bindable]
    private string MaxText { get { return _maxValue.ToCommaString(); } }
    [Binding.Bindable]
    private bool SliderIsEnable { get { return MaxValue > 0; } }

    public ulong SelectedValue
    {
        get { return _selected; }
        set
        {
            // Assigning an unchanged value skips the rebind. Neither path notifies the tab.
            if (value != _selected)
                Selected = value;
        }
    }

    public ResourceType ResourceType
    {
        get { return _resource; }
    }

    public void Initialize(ResourceType resourceType, Action<Market_ResourcesHelpTabItem> OnValueChange, ulong maxToSend)
    {
        _resource = resourceType;
        _maxToSend = maxToSend;
        _inventoryItem = GetInventoryItem();
        _itemId = new ItemId(_inventoryItem.Itemid);
        // With 5000 owned and a capacity of 2000 the maximum is 2000; with 300 owned it is 300.
        _maxValue = Math.Min(_inventoryItem.Count, _maxToSend);
        _OnValueChange = OnValueChange;
        MakeBindReadyAndRebindAll();
    }

    public void OnSliderValueChanged(Slider slider)
    {
        if (_ignoreValueChanged)
            return;

        // Rounded up, so a slider at 12.3 selects 13.
        _selected = (ulong)Mathf.CeilToInt(slider.value);
        RebindAll();

        if (_OnValueChange != null)
            _OnValueChange(this);
    }

    public void SetSliderValue(ulong value)
    {
        _ignoreValueChanged = true;
        Selected = value;
        _ignoreValueChanged = false;
    }

    protected virtual InventoryItem GetInventoryItem()
    {
        return Game.State.Inventory.GetEx(_resource.ToItemId());
    }

    public void RefreshMaxResourses()
    {
        _inventoryItem = GetInventoryItem();
        _itemId = new ItemId(_inventoryItem.Itemid);
        // The max is recomputed from the current inventory, and the selection is clamped to it.
        _maxValue = Math.Min(_inventoryItem.Count, _maxToSend);
        // This only ever shrinks the selection. It goes through SetSliderValue, so the tab isn't
        // called back and its totals aren't recomputed here.
        if (_selected > _maxValue)
            SetSliderValue(_maxValue);
        RaisePropertyChanged("MaxValue");
    }

    public void Refresh()
    {
        // Rereads the inventory item, but unlike RefreshMaxResourses it leaves _itemId and
        // _maxValue as they were.
        _inventoryItem = Game.State.Inventory.GetEx(_resource.ToItemId());
        RebindAll();
    }

}
