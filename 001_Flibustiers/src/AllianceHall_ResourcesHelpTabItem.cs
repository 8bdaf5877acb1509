/*
 * Builds one slider row for the resources tab: a market resource item whose stock comes from an
 * alliance hall, and which reports every slider move back to the owning tab.
 */
using System;
using Binding;
using DG.Tweening;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using UnityEngine.UI;

public class AllianceHall_ResourcesHelpTabItem : Market_ResourcesHelpTabItem
{
    private Action<AllianceHall_ResourcesHelpTabItem> _onChangeValue;

    private AllianceHallId _hallId;
    public ResourceType ResourceType => _resource;

    public void Initialize(ResourceType resourceType, Action<AllianceHall_ResourcesHelpTabItem> OnValueChange, ulong maxToSend, AllianceHallId hallId)
    {
        // Set first, because GetInventoryItem below reads _hallId through the override at the
        // bottom.
        _hallId = hallId;
        _resource = resourceType;
        _maxToSend = maxToSend;
        _inventoryItem = GetInventoryItem();
        _itemId = new ItemId(_inventoryItem.Itemid);
        // The slider maximum is whichever is smaller, hall stock or the send limit; compared as
        // ulong here.
        _maxValue = Math.Min(_inventoryItem.Count, _maxToSend);
        _onChangeValue = OnValueChange;
        MakeBindReadyAndRebindAll();
    }

    public void OnSliderValueChanged(Slider slider)
    {
        // Slider events are dropped while _ignoreValueChanged is set, so neither this item nor the
        // owning tab reacts.
        if (_ignoreValueChanged)
        {
            return;
        }

        // Rounds a fractional slider value up, e.g. 12.3 becomes 13.
        _selected = (ulong)Mathf.CeilToInt(slider.value);
        RebindAll();
        // The owning tab's handler runs after this item's rebind, so it can sum and trim the
        // selections.
        if (_onChangeValue != null)
        {
            _onChangeValue(this);
        }
    }

    protected override InventoryItem GetInventoryItem()
    {
        return Game.State.AllianceHallManager.GetAllianceHallResource(_hallId, _resource);
    }
}
