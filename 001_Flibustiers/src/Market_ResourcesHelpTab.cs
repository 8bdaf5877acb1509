/*
 * Lets the player pick amounts of each resource and send them as a trade convoy to another player
 * or to an NPC citadel. ActivateCore reads the boost-based capacity and loss rate and spawns one
 * Market_ResourcesHelpTabItem row per resource. Each row reports slider changes back through
 * OnValueChanged, which keeps the summed selection within capacity by trimming the other rows. It
 * then recomputes the amount that arrives and the amount lost. SendResources builds a
 * StartTradeConvoyRequest from the non-zero rows and resets them after a successful response.
 */
using DG.Tweening;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts;
using Flibustiers.Client.System.Scripts.Components.GUI;
using I2.Loc;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.ResourceSystem;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Market_ResourcesHelpTab : AnItemsTab
{
    [SerializeField]
    private Market_ResourcesHelpTabItem _itemPrefab;

    /// <summary>
    /// This is the loss rate shown to the player. ActivateCore replaces it before the view is
    /// bound.
    /// </summary>
    private int _rate = 26;
    private ulong _rateValue;
    /// <summary>
    /// Sum of the SelectedValue of every row, kept at or below _canSendCount by OnValueChanged.
    /// </summary>
    private ulong _selectedCount;
    /// <summary>
    /// The part of _selectedCount that arrives after the loss; _rateValue holds the remainder.
    /// </summary>
    private ulong _totalBeSentValue;
    private bool _enableSend;
    /// <summary>
    /// While this is true, OnValueChanged returns at once, so rows being zeroed by ResetResources
    /// don't trigger rebalancing.
    /// </summary>
    private bool _lockedToUpdate;

    /// <summary>
    /// Capacity, used both as the slider maximum of every row and as the cap on the total across
    /// rows.
    /// </summary>
    private ulong _canSendCount;
    private SpeedContainer _speedContainer;

    private Data _data;
    private class Data
    {
        public bool IsNpc;
        public UserInfoCropped UserInfo;
        public KingdomLocation Location;
        /// <summary>
        /// Defaults to ulong.MaxValue. Only OpenForNpc sets a real amount, and the cap derived from
        /// it in ActivateCore applies only when a Data object is passed.
        /// </summary>
        public ulong NeededAmound = ulong.MaxValue;
    }

    [Binding.Bindable]
    private AsyncSprite PlayerIcon
    {
        get
        {
            return _data.IsNpc ? IconPreloader.LoadNpcPreview(KingdomCellObjectType.NpcCitadel) : IconPreloader.LoadAvatar(_data.UserInfo.UserAvatarInfo, false);
        }
    }

    [Binding.Bindable]
    private string PlayerName
    {
        get { return _data.IsNpc ? ScriptLocalization.Get("CCitadelNpc_Name") : _data.UserInfo.UserName; }
    }

    [Binding.Bindable]
    private bool IsNPC { get { return _data.IsNpc; } }

    [Binding.Bindable]
    private string TimerText { get { return _speedContainer.TimeRequired(Game.State.MapManager.Context.User.Location, _data.Location).ToTimerStr(); } }

    [Binding.Bindable]
    private string SelectedValueText { get { return _selectedCount.ToCommaString(); } }

    [Binding.BindableDesc("Rate {0}%")]
    [Binding.Bindable]
    private string RateText(string localeId)
    {
        return string.Format(ScriptLocalization.Get(localeId), _rate);
    }

    [Binding.Bindable]
    private string RateValueText { get { return _rateValue.ToCommaString(); } }

    [Binding.Bindable]
    private string TotalBeSentValueText { get { return _totalBeSentValue.ToCommaString(); } }

    [Binding.Bindable]
    private bool SendButtonIsActive { get { return _totalBeSentValue != 0; } }

    [Binding.Bindable]
    private bool EnableSend 
    {
        // Both conditions must hold: something must be selected, and no earlier send may still be
        // awaiting its response.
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

    /// <summary>
    /// ActivateCore handles both a Data object and a bare UserInfoCropped.
    /// </summary>
    private void Open(Data data)
    {
        OpenWindow(data);
    }

    public void Open(UserInfoCropped userInfo)
    {
        Open(new Data() { UserInfo = userInfo, Location = userInfo.UserLocation });
    }

    public void OpenForUser(UserInfoCropped userInfo)
    {
        Open(new Data() { UserInfo = userInfo, Location = userInfo.UserLocation });
    }

    public void OpenForNpc(KingdomLocation location, ulong neededAmound)
    {
        Open(new Data() { IsNpc = true, Location = location, NeededAmound = neededAmound });
    }

    protected override void ActivateCore(object data)
    {
        // A fresh activation clears the send lock and the update lock.
        _enableSend = true;
        _lockedToUpdate = false;

        ResetResources();
        Game.State.Inventory.OnListenInventoryChanged(Lifetime, RefreshResources);

        _canSendCount = Game.State.BoostsBag.GetCurrentValue(BoostKind.ResourceHelpCapacityValue);
        // The boost value is cast and then divided by ten with integer division, so a boost value
        // of 255 gives a rate of 25.
        _rate = (int)Game.State.BoostsBag.GetCurrentValue(BoostKind.CaravanMaxResourcesLoss) / 10;
        _speedContainer = SpeedContainer.GetTradeConvoySpeedContainer(Game.State.BoostsBag, Game.Data);

        ///With location
        if (data is UserInfoCropped)
        {
            _data = new Data() { UserInfo = (UserInfoCropped)data, Location = ((UserInfoCropped)data).UserLocation };
        }

        ///With options
        if (data is Data)
        {
            _data = (Data)data;

            float rateFactor = 1.22f;
            // For an NPC need of 1000 at rate 25 this is 1000 + 1000 * 25 * 1.22 / 100 = 1000 +
            // 305 = 1305. The capacity becomes the smaller of the boost capacity and 1305.
            float maxSendCount = _data.NeededAmound + (ulong)((long)_data.NeededAmound * _rate) * rateFactor / 100f;
            _canSendCount = (ulong)Mathf.Clamp(_canSendCount, 0, maxSendCount);
        }

        FillResources();
        MakeBindReadyAndRebindAll();
    }

    private void FillResources()
    {
        ClearContainer(_itemsContainer);
        // The UnknownResource and AnyCrystal entries are skipped, giving one row per real resource.
        foreach (ResourceType resource in Enum.GetValues(typeof(ResourceType)))
        {
            if (resource == ResourceType.UnknownResource || resource == ResourceType.AnyCrystal)
                continue;
            Market_ResourcesHelpTabItem item = SpawnWidget(_itemsContainer, _itemPrefab, true);
            item.Initialize(resource, OnValueChanged, _canSendCount);
        }
    }

    private void OnValueChanged(Market_ResourcesHelpTabItem sender)
    {
        if (_lockedToUpdate)
            return;

        // The total is rebuilt from every row rather than adjusted by a delta, because the
        // sender's previous value isn't kept.
        _selectedCount = 0;

        List<Market_ResourcesHelpTabItem> lst = new List<Market_ResourcesHelpTabItem>();
        _itemsContainer.GetComponentsInChildren(lst);
        foreach (var item in lst)
        {
            _selectedCount += item.SelectedValue;
        }

        if (_selectedCount > _canSendCount)
        {
            ulong count = 0;
            // Counts the other rows that still hold something. The excess is split among them,
            // while the row that moved keeps its new value.
            ulong listNotNullCount = (ulong)lst.FindAll(i => i.SelectedValue > 0 && i != sender).Count;
            // Ascending order drains small rows first. A row too small for its share is emptied,
            // and the leftover excess falls to the later rows.
            lst.Sort((a, b) => a.SelectedValue.CompareTo(b.SelectedValue));
            foreach (var otherRow in lst)
            {
                ulong dif = _selectedCount - _canSendCount;
                // Example: capacity 1000, total 1300, other rows holding 100 and 500. First row:
                // excess 300, step 300 / 2 = 150, reduced by min(150, 100) = 100, total 1200.
                // Next: excess 200, step 200 / 1 = 200, so the 500 row drops to 300, the total
                // reaches 1000 and the loop stops.
                ulong step = (ulong)(dif / Mathf.Clamp(listNotNullCount - count, 0, ulong.MaxValue));
                if (otherRow != sender && otherRow.SelectedValue > 0)
                {
                    ulong reduction = Math.Min(step, otherRow.SelectedValue);
                    _selectedCount -= reduction;
                    // SetSliderValue suppresses the row's own callback, so trimming a row doesn't
                    // re-enter this method.
                    otherRow.SetSliderValue(otherRow.SelectedValue - reduction);
                    count++;
                }

                if (_selectedCount <= _canSendCount)
                {
                    break;
                }
            }
        }

        // The boosts bag derives the delivered amount from the selection and the
        // CaravanMaxResourcesLoss boost. The difference is what the convoy loses.
        _totalBeSentValue = Game.State.BoostsBag.TrueDecreaseByPercent(_selectedCount, BoostKind.CaravanMaxResourcesLoss);
        _rateValue = _selectedCount - _totalBeSentValue;

        RebindAll();
    }

    public void SendResources()
    {
        if (!EnableSend)
            return;

        // Disabled before the request, so a second press can't send again until the response
        // arrives.
        EnableSend = false;
        List<Market_ResourcesHelpTabItem> lst = new List<Market_ResourcesHelpTabItem>();
        _itemsContainer.GetComponentsInChildren(lst);
        var resList = new List<ResourceWithAmount>();

        foreach (var item in lst)
        {
            if (item.SelectedValue == 0)
                continue;

            var res = new ResourceWithAmount
            {
                ResourceType = item.ResourceType,
                Amount = item.SelectedValue
            };

            resList.Add(res);
        }

        // With nothing selected, no request is sent and the button is re-enabled at once.
        if (resList.Count == 0)
        {
            EnableSend = true;
            return;
        }

        var request = new StartTradeConvoyRequest()
        {
            Receiver = _data.UserInfo == null ? null : _data.UserInfo.UserId,
            Destination = new MarchDestination() { Location = _data.Location },
            Resources = new ResourcesAmount
            {
                Resources = resList
            }
        };

        Game.State.MapManager.Context.UserMarches.StartTradeConvoyMarch(request).Then(response =>
        {
            EnableSend = true;

            // On failure the selection is kept and the player is told the march limit was reached.
            if (response.Result)
            {
                ResetResources();
            }
            else
            {
                Game.UI.OpenPopup(PopupId.OkDialogPopUp, new OkContent.Data { Content = I2.Loc.ScriptLocalization.MarchLimitReached });
            }
        });
    }

    private void RefreshResources(InventoryItems list)
    {
        // Inventory changes that include no resource item leave the rows untouched.
        if (!list.Items.Any(i => i.IsResource()))
            return;

        List<Market_ResourcesHelpTabItem> lst = new List<Market_ResourcesHelpTabItem>();
        _itemsContainer.GetComponentsInChildren(lst);
        foreach (var item in lst)
        {
            item.RefreshMaxResourses();
        }
    }

    private void ResetResources()
    {
        // Zeroing a row rebinds it, and the lock keeps OnValueChanged from rebalancing rows that
        // are only half reset.
        _lockedToUpdate = true;
        List<Market_ResourcesHelpTabItem> lst = new List<Market_ResourcesHelpTabItem>();
        _itemsContainer.GetComponentsInChildren(lst);

        foreach (var item in lst)
        {
            item.SelectedValue = 0ul;
        }

        _lockedToUpdate = false;

        // The totals are cleared directly, because OnValueChanged was locked out and never
        // recomputed them.
        _selectedCount = 0;
        _totalBeSentValue = 0;
        _rateValue = 0;

        RebindAll();
    }
}
