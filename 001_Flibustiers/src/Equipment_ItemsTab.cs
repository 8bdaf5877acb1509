/*
 * Lists the player's equipment items of one kind, or set items, in a scroll container with
 * equipped items first. The kind comes from the data passed on activation or from RefreshTab, and
 * any equipment change rebuilds the whole list.
 */
using System;
using System.Collections.Generic;
using Binding;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Core.Extensions;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;

public class Equipment_ItemsTab : AnItemsTab
{
    [SerializeField]
    private Equipment_ItemWidget _itemPrefab;

    /// <summary>
    /// Activation data that is not an EquipmentKind keeps the previous kind.
    /// </summary>
    private EquipmentKind _equipmentKind;

    [Bindable]
    private bool AnyEquipmentAvailable { get; set; }

    public void Open(EquipmentKind equipmentKind)
    {
        OpenWindow(equipmentKind);
    }

    /// <summary>
    /// Switches the kind without reopening the window.
    /// </summary>
    public void RefreshTab(EquipmentKind kind)
    {
        _equipmentKind = kind;
        ParentWindow.SetLocalizedTitle(_equipmentKind.GetLocalizedName());
        RenewPage();
    }

    protected override void ActivateCore(object data)
    {
        if (data is EquipmentKind)
        {
            _equipmentKind = (EquipmentKind) data;
            ParentWindow.SetLocalizedTitle(_equipmentKind.GetLocalizedName());
        }

        // Runs on every activation and adds a listener for the current lifetime.
        Game.State.Equipment.ListenForChange(Lifetime, RenewOnEquipmentChange);

        RenewPage();
    }


    private void RenewOnEquipmentChange(EquipmentInventoryDelta equipmentInventoryDelta)
    {
        // A null delta is ignored, and any other delta rebuilds the list.
        if (equipmentInventoryDelta.Delta is null)
            return;
        RenewPage();
    }


    private void RenewPage()
    {
        // The Sets kind shows set items rather than items of one equipment kind.
        var itemsToShow = _equipmentKind == EquipmentKind.Sets
            ? Game.State.Inventory.GetEquipmentSetItems()
            : Game.State.Inventory.GetEquipmentItems(_equipmentKind);

        AnyEquipmentAvailable = itemsToShow.Count != 0;

        ClearContainer(_itemsContainer);

        // Equipped items keep their order at the front, and the rest are reversed; [A, B*, C, D]
        // with B equipped becomes [B, D, C, A].
        var equipped = itemsToShow.FindAll(item => item.IsEquipped);
        itemsToShow.RemoveAll(item => item.IsEquipped);
        itemsToShow.Reverse();
        itemsToShow.InsertRange(0, equipped);

        FillItems(_itemsContainer, _itemPrefab,
            itemsToShow, (widget, item) =>
            {
                widget.Init(Game.State.Equipment.GetEx(item.UID));
            });

        // Each rebuild scrolls back to the start.
        ResetScrollPosition(true);

        RebindAll();
    }
}
