/*
 * Builds the tab for sending an alliance hall's resources to one player by trade convoy.
 * Activation spawns one slider item per resource type, and each item reports slider moves back
 * through OnValueChanged. OnValueChanged sums the selections and lowers the other items so the
 * total stays within the hall resource limit. SendResources packs the non-zero selections into a
 * LootBag and starts the convoy march, and ResetResources zeroes every selection after a
 * successful send. Hall resource events for the current hall refresh each slider's maximum. Open
 * must set the hall id before the window opens, because item setup and the timer read it.
 */
using System;
using System.Collections.Generic;
using Binding;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.System.Core;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using UnityEngine.UI;

public class AllianceHall_ResourcesHelpTab : AnItemsTab
{
    /// <summary>
    /// Prefab spawned once per sendable resource type by FillResources.
    /// </summary>
    [SerializeField] private AllianceHall_ResourcesHelpTabItem _itemPrefab;

    /// <summary>
    /// Sum of all items' SelectedValue; OnValueChanged brings it back to at most _canSendCount.
    /// </summary>
    private ulong _selectedCount;
    /// <summary>
    /// Copy of _selectedCount taken at the end of OnValueChanged. The send button, EnableSend and
    /// the total label read this copy.
    /// </summary>
    private ulong _totalBeSentValue;
    private UserInfoCropped _userInfo;
    /// <summary>
    /// Cleared while a convoy request is in flight so a second send is refused until the response
    /// arrives.
    /// </summary>
    private bool _enableSend;
    /// <summary>
    /// Set while ResetResources zeroes the items, so any OnValueChanged call made meanwhile returns
    /// early instead of re-trimming.
    /// </summary>
    private bool _lockedToUpdate;
    /// <summary>
    /// Upper bound on the combined selection, read from game constants and passed to every item as
    /// its own cap.
    /// </summary>
    private ulong _canSendCount;
    private SpeedContainer _speedContainer;
    private AllianceHallId _currentHallId;

    [Bindable] private AsyncSprite PlayerIcon => IconPreloader.LoadAvatar(_userInfo.UserAvatarInfo);
    [Bindable] private string PlayerName => _userInfo.UserName;

    /// <summary>
    /// Travel time from the current hall's location to the target player's location at
    /// alliance-hall moving speed, formatted as a timer string.
    /// </summary>
    [Bindable] private string TimerText => _speedContainer.TimeRequired(Game.State.AllianceHallManager.GetAllianceHallInfo(_currentHallId).Info.Location, _userInfo.UserLocation).ToTimerStr(true);


    [Bindable] private string SelectedValueText => _selectedCount.ToCommaString();

    [Bindable] private string TotalBeSentValueText => _totalBeSentValue.ToCommaString();

    [Bindable] private bool SendButtonIsActive => _totalBeSentValue != 0;

    /// <summary>
    /// Stays false while nothing is selected, even when no request is pending; the setter raises a
    /// change only on a real flip.
    /// </summary>
    [Bindable]
    private bool EnableSend
    {
        get { return _totalBeSentValue > 0 && _enableSend; }
        set
        {
            if (_enableSend != value)
            {
                _enableSend = value;
                RaisePropertyChanged("EnableSend");
            }
        }
    }

    public void Open(UserInfoCropped userInfo, AllianceHallId hallId)
    {
        // Stored before OpenWindow so that activation code reading _currentHallId sees this hall.
        _currentHallId = hallId;
        OpenWindow(userInfo);
    }

    protected override void ActivateCore(object data)
    {
        _enableSend = true;
        _lockedToUpdate = false;
        // Zeroes and unlocks any items left from an earlier activation before the fresh item set
        // is built.
        ResetResources();
        // The subscription is tied to Lifetime.
        Game.State.AllianceHallManager.SubscribeOnAHResourcesChanged(Lifetime, RefreshResources);
        _canSendCount = (ulong)Game.Data.GetGameConsts().AllianceHallResourceLimit;
        _speedContainer = SpeedContainer.GetAllianceHallMovingSpeed(Game.Data);

        // If data is not a UserInfoCropped, no items are spawned and no binding happens.
        if (data is UserInfoCropped)
        {
            _userInfo = (UserInfoCropped)data;
            FillResources();
            MakeBindReadyAndRebindAll();
        }
    }

    private void FillResources()
    {
        ClearContainer(_itemsContainer);
        foreach (ResourceType resource in Enum.GetValues(typeof(ResourceType)))
        {
            // UnknownResource and the aggregate Resources value get no slider; every other enum
            // value gets one.
            if (resource == ResourceType.UnknownResource || resource == ResourceType.Resources)
            {
                continue;
            }
            AllianceHall_ResourcesHelpTabItem tabItem = this.SpawnWidget(_itemsContainer, _itemPrefab, true);
            tabItem.Initialize(resource, OnValueChanged, _canSendCount, _currentHallId);
        }
    }

    private void OnValueChanged(AllianceHall_ResourcesHelpTabItem sender)
    {
        // Lets ResetResources zero the items without triggering the trimming pass below.
        if (_lockedToUpdate)
        {
            return;
        }

        _selectedCount = 0;
        var items = new List<AllianceHall_ResourcesHelpTabItem>();
        _itemsContainer.GetComponentsInChildren(items);

        foreach (AllianceHall_ResourcesHelpTabItem ahrti in items)
        {
            _selectedCount += ahrti.SelectedValue;
        }

        // Trims the excess from items other than the sender, smallest first, splitting what
        // remains evenly over the non-zero items not yet visited. Example with limit 100, A=30,
        // B=50 and sender C=60: excess 40, two items; A loses 20 (A=10, total 120), then B loses
        // the last 20 (B=30, total 100) and the loop stops.
        if (_selectedCount > _canSendCount)
        {
            ulong removedItems = 0;
            ulong enabledItemCountInit = (ulong)items.FindAll(i => i.SelectedValue > 0 && i != sender).Count;
            items.Sort((a, b) => a.SelectedValue.CompareTo(b.SelectedValue));
            foreach (AllianceHall_ResourcesHelpTabItem item in items)
            {
                ulong amountForRemove = _selectedCount - _canSendCount;
                ulong removeFromElement = (ulong)(amountForRemove / Mathf.Clamp(enabledItemCountInit - removedItems, 0, ulong.MaxValue));

                // The sender is never lowered, so the value the user just set is kept.
                if (item != sender && item.SelectedValue > 0)
                {
                    ulong removeValue = Math.Min(removeFromElement, item.SelectedValue);
                    _selectedCount -= removeValue;
                    item.SetSliderValue(item.SelectedValue - removeValue);
                    removedItems++;
                }

                if (_selectedCount <= _canSendCount)
                {
                    break;
                }
            }
        }

        foreach (AllianceHall_ResourcesHelpTabItem ahrti in items)
        {
            ahrti.Refresh();
        }

        _totalBeSentValue = _selectedCount;
        RebindAll();
    }

    public void SendResources()
    {
        // Rejects the call while nothing is selected or a previous send is still pending.
        if (!EnableSend)
        {
            return;
        }

        EnableSend = false;
        var items = new List<AllianceHall_ResourcesHelpTabItem>();
        _itemsContainer.GetComponentsInChildren(items);
        LootBag sending = LootBag.CreateEmptyBag();
        foreach (AllianceHall_ResourcesHelpTabItem tab in items)
        {
            if (tab.SelectedValue == 0)
            {
                continue;
            }

            sending.Items.Add(new InventoryItem
            {
                Itemid = tab.ResourceType.ToItemId(),
                Count = tab.SelectedValue
            });
        }

        // Nothing to send, so no request goes out and sending is enabled again at once.
        if (sending.Items.Count == 0)
        {
            EnableSend = true;
            return;
        }
        
        Game.State.MapManager.Context.UserMarches.StartAHTradeConvoyMarch(_currentHallId, _userInfo.UserId, sending).
            Then(response =>
            {
                // Re-enabled on both outcomes. Selections are cleared only on success, so after a
                // failure the user can retry with the same amounts.
                EnableSend = true;
                if (response.Result)
                {
                    ResetResources();
                }
                else
                {
                    Game.UI.Manager.ShowError(response.ErrorMessageId);
                }
            });
    }

    /// <summary>
    /// Resource changes for other halls are ignored; slider maxima are refreshed and selections
    /// clamped to them.
    /// </summary>
    private void RefreshResources(AllianceHallId hallId, LootBag loot)
    {
        if (!_currentHallId.Equals(hallId))
        {
            return;
        }
        var items = new List<AllianceHall_ResourcesHelpTabItem>();
        _itemsContainer.GetComponentsInChildren(items);
        foreach (AllianceHall_ResourcesHelpTabItem tab in items)
        {
            tab.RefreshMaxResourses();
        }
    }

    private void ResetResources()
    {
        _lockedToUpdate = true;
        var items = new List<AllianceHall_ResourcesHelpTabItem>();
        _itemsContainer.GetComponentsInChildren(items); 
        foreach (AllianceHall_ResourcesHelpTabItem tab in items)
        {
            tab.SelectedValue = 0;
        }

        _lockedToUpdate = false;
        _selectedCount = 0;
        _totalBeSentValue = 0;
        RebindAll();
    }
}
