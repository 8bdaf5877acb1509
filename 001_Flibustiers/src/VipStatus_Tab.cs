/*
 * Shows the player's VIP level, their progress toward the next level, the VIP timer and the boosts
 * of the current level. ActivateCore calls Init, which reads the VIP state and subscribes to
 * VIP-status and inventory changes for the tab's Lifetime. Init and every later change go through
 * Renew. Renew recomputes the cached level and point fields, rebuilds the level strip and the
 * boost list, and then rebinds. The bindable members only read those cached fields, so Renew must
 * run before they are bound. The level strip is scrolled to the current level one frame later by a
 * coroutine, and the public handlers open shop or bonus tabs.
 */
using System.Collections;
using System.Collections.Generic;
using Binding;
using static Flibustiers.Client.Assets.System.Core.Game;
using Flibustiers.Client.System.Core;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts.Components.GUI.Tabs;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs;

public class VipStatus_Tab : AnItemsTab
{
    /// <summary>
    /// Prefab cloned once for each boost of the current level that has a nonzero value.
    /// </summary>
    [SerializeField] private BoostItemWidget _itemPrefab;
    [SerializeField] private Transform _levelsContainer;
    /// <summary>
    /// Prefab cloned once for each VIP level in the strip. Its bindable values IsEnabled, IsCurrent
    /// and LevelText are set directly by name.
    /// </summary>
    [SerializeField] private GenericBindableWidget _levelItemPrefab;

    /// <summary>
    /// Transforms of the level widgets from the last FillVipLevels, in level order. The list is
    /// cleared on each rebuild.
    /// </summary>
    private List<Transform> _vipItems = new List<Transform>();
    /// <summary>
    /// Widget of the current level. It stays null when the current level is 0 or has no descriptor.
    /// </summary>
    private Transform _currVipItem;

    VipStatus _vipStatus;
    /// <summary>
    /// _nextVipLevel is the current level plus one, capped at the maximum, so at the top level it
    /// equals the current level.
    /// </summary>
    private ulong _currVipLevel, _nextVipLevel;
    ulong _maxVipLevel;
    /// <summary>
    /// _vipPoints is the player's total, _pointsNextLevel is the total the next level requires, and
    /// _pointsForNextLevel is their difference, shown as the points still needed.
    /// </summary>
    private ulong _vipPoints, _pointsForNextLevel, _pointsNextLevel;

    [BindableDesc("Curent VIP level:{0}")]
    [Bindable]
    string CurrentVipLevelText(string localeId)
    {
        return string.Format(I2.Loc.ScriptLocalization.Get(localeId), _currVipLevel);
    }

    [Bindable]
    string CurrentVipLevel
    {
        get { return _currVipLevel.ToString(); }
    }

    [Bindable]
    string NextVipLevel
    {
        get { return _nextVipLevel.ToString(); }
    }

    [Bindable]
    bool IsMaxVipLevel
    {
        get { return _currVipLevel == _maxVipLevel; }
    }

    [BindableDesc("You need {0} more VPI...")]
    [Bindable]
    string PointsRequirementsText(string localeId)
    {
        return string.Format(I2.Loc.ScriptLocalization.Get(localeId), _pointsForNextLevel.ToCommaString());
    }

    [Bindable]
    string VipStatusPointsProgressText
    {
        // For example, with 1500 points and a next-level requirement of 2000, both numbers pass
        // through ToCommaString and are joined as "a/b".
        get { return IsMaxVipLevel ? I2.Loc.ScriptLocalization.MaxLevel : string.Format("{0}/{1}", _vipPoints.ToCommaString(), _pointsNextLevel.ToCommaString()); }
    }

    [Bindable]
    float VipStatusPointsProgress
    {
        // The numerator is cast to float so the division is not integer division. For example,
        // 1500 / 2000 gives 0.75.
        get { return (float)_vipPoints / _pointsNextLevel; }
    }

    [Bindable]
    bool VipStatusIsActive
    {
        // A non-null timer means VIP is active. _vipStatus is read without a null check, so Init
        // must have run first.
        get { return _vipStatus.VipTimer != null; }
    }

    [Bindable]
    string VipStatusTimer(string localeIdActive)
    {
        // Returns an empty string when there is no status or no running timer, so the label shows
        // nothing.
        if (_vipStatus == null || _vipStatus.VipTimer == null)
        {
            return string.Empty;
        }

        return I2.Loc.ScriptLocalization.Get(localeIdActive) + ": " + _vipStatus.VipTimer.ToTimeString();
    }

    [BindableDesc("Level {0} bonuses")]
    [Bindable]
    string BonusesHeaderText(string localeId)
    {
        return string.Format(I2.Loc.ScriptLocalization.Get(localeId), _currVipLevel);
    }

    public override void Open()
    {
        OpenWindow();
    }

    protected override void ActivateCore(object data)
    {
        Init();
    }

    private void Init()
    {
        _vipStatus = Game.State.VipStatusManager.GetState();
        // Both subscriptions end with the tab's Lifetime.
        Game.State.VipStatusManager.ListenVipStatusChange(Lifetime, OnVipStatusChanged);
        Inventory.OnListenInventoryChanged(Lifetime, OnInventoryChanged);
        Renew();
    }

    private void Renew()
    {
        _currVipLevel = _vipStatus.VipLevel;
        _maxVipLevel = Data.GetMaxVipLevel();
        // Example: current level 10 with max 10 gives 11, which is clamped back to 10, so the
        // descriptor lookup below stays in range.
        _nextVipLevel = _currVipLevel + 1;
        _nextVipLevel = (ulong)Mathf.Clamp(_nextVipLevel, 0, _maxVipLevel);
        _vipPoints = Game.State.VipStatusManager.VipPoints;
        _pointsNextLevel = Data.GetVipDescriptorByLevel((uint)_nextVipLevel).Points;
        _pointsForNextLevel = _pointsNextLevel - _vipPoints;

        // The level strip is built first, then the boost list is refilled, and the rebind comes
        // last so every bindable reads the updated fields.
        FillVipLevels();
        ClearContainer(_itemsContainer);
        FillItems();
        MakeBindReadyAndRebindAll();
    }

    private void FillVipLevels()
    {
        ClearContainer(_levelsContainer);
        _vipItems.Clear();
        _currVipItem = null;
        // Levels start at 1. A level without a descriptor is skipped, so no widget is created for
        // it.
        for (var i = 1; i <= (int)_maxVipLevel; i++)
        {
            var vipLevelDescriptor = Data.GetVipDescriptorByLevel((uint)i);
            if (vipLevelDescriptor == null)
            {
                continue;
            }
            var vipLvlWidget = Instantiate(_levelItemPrefab, _levelsContainer);
            vipLvlWidget.SetValue("IsEnabled", i <= (int)_currVipLevel);
            vipLvlWidget.SetValue("IsCurrent", i == (int)_currVipLevel);
            vipLvlWidget.SetValue("LevelText", i.ToString());
            vipLvlWidget.gameObject.SetActive(true);
            vipLvlWidget.MakeBindReadyAndRebindAll();
            _vipItems.Add(vipLvlWidget.transform);
            if (i == (int)_currVipLevel)
            {
                _currVipItem = vipLvlWidget.transform;
            }
        }

        // The scroll is deferred because the new widgets have no layout positions until the frame
        // ends.
        CoroutineProvider.StartCoroutine(WaitAndScroll());
    }

    IEnumerator WaitAndScroll()
    {
        yield return new WaitForEndOfFrame();
        var scrollTrans = _scrollRect.GetComponent<RectTransform>();
        var halfWidth = scrollTrans.rect.width * 0.5f;
        // The widget of the current level, if one was created; level 0 has none, so no scrolling.
        var currItem = _currVipItem;
        if (currItem == null)
        {
            yield break;
        }
        var contentPosition = _scrollRect.content.localPosition;
        // The content is shifted so the current widget sits near the viewport centre. Example:
        // viewport width 800 and item x 900 give 400 - (900 + 100) = -600.
        contentPosition.x = halfWidth - (currItem.localPosition.x + 100);
        _scrollRect.content.localPosition = contentPosition;
    }

    private void FillItems()
    {
        var vipDescriptor = Data.GetVipDescriptorByLevel((uint)_currVipLevel);
        foreach (var boostValue in vipDescriptor.Boosts)
        {
            // Boosts with a zero value get no widget.
            if (boostValue.Value == 0)
            {
                continue;
            }
            var item = Instantiate(_itemPrefab);
            // Passing false keeps the prefab's local layout values instead of preserving its world
            // position.
            item.transform.SetParent(_itemsContainer, false);
            item.Initialize(boostValue);
            item.gameObject.SetActive(true);
        }
    }

    private void OnVipStatusChanged(VipStatus vipStatus)
    {
        _vipStatus = vipStatus;
        Renew();
        RebindAll();
    }

    private void OnInventoryChanged(InventoryItems list)
    {
        // Inventory changes only trigger a refresh when they include a CashBags item. That refresh
        // uses the cached _vipStatus.
        if (list.Items.Exists(item => item.Kind == ItemKind.CashBags))
        {
            Renew();
        }
    }

    public void GetPoints()
    {
        // Opens the purchase shop on VIP points. Both ActivateVIPStatus and ExtendVIPStatus below
        // open the VIP-time shop.
        UI.GetTab<PurchaseShopItemsTab>(WindowId.PurchaseShopItems, 0).Open(ShopKind.VipPoints);
    }

    public void ShowVIPLevelBonuses()
    {
        UI.GetTab<VipStatus_BonusesTab>(WindowId.VipStatusBonuses, 0).Open();
    }

    public void ActivateVIPStatus()
    {
        UI.GetTab<PurchaseShopItemsTab>(WindowId.PurchaseShopItems, 0).Open(ShopKind.VipTime);
    }

    public void ExtendVIPStatus()
    {
        UI.GetTab<PurchaseShopItemsTab>(WindowId.PurchaseShopItems, 0).Open(ShopKind.VipTime);
    }
}
