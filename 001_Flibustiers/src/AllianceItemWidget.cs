/*
 * Shows one alliance-shop item and starts its purchase. Init stores the shop item and shop kind
 * and hands the base widget either a shop descriptor or a bare item id. After an apply, UpdateItem
 * refreshes the item from the alliance shop state and the owned count from the inventory. Buy
 * compares the price with the player's points for the current shop kind before it opens the
 * purchase popup.
 */
using System;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI.PopupComponents;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts.Components.GUI;
using I2.Loc;
using BelneVo.Flibustiers.Common.Api;


public class AllianceItemWidget : GenericItemWidget
{
    private AllianceShopItem _item;
    private AllianceShopKind _shopKind;

    [Binding.Bindable]
    private string Quantity { get { return _item.Quantity.ToString(); } }

    [Binding.Bindable]
    private bool IsLimited { get { return _item == null ? true : _item.IsLimited; } }

    [Binding.Bindable]
    private string BuyPrice { get { return _item.GetItemPrice(_shopKind).ToCommaString(); } }

    /// <summary>
    /// The apply action is offered only in the AllianceShop kind, and then only when the base
    /// widget also allows it.
    /// </summary>
    [Binding.Bindable]
    public bool ApplyVisible { get { return _shopKind == AllianceShopKind.AllianceShop && base.ApplyVisible; } }

    [Binding.Bindable(ReturnType = typeof(AllianceShopKind))]
    private Enum ShopKind { get { return _shopKind; } }

    /// <summary>
    /// When the item has no shop descriptor, the base widget is set up from the raw item id
    /// instead.
    /// </summary>
    public void Init(AllianceShopItem item, AllianceShopKind kind, bool isNegative = false)
    {
        _item = item;
        _shopKind = kind;
        var shopItem = item.ToShopItemDescriptor();
        if (shopItem != null)
        {
            Init(shopItem, isNegative, null);
        }
        else
        {
            Init(new ItemId(item.ItemId), isNegative, true);
        }
        OnApplyCallback += UpdateItem;
        RebindAll();
    }

    public void UpdateItem()
    {
        // The item is looked up again by id so that its quantity and limit reflect the current
        // shop state.
        _item = Game.State.AllianceShop.GetShopItem(_item.ItemId);
        ulong count = Game.State.Inventory.Get(_item.ItemId);
        SetCount(count);
        RebindAll();
    }

    public void Init(ShopItemDescriptor item, AllianceShopKind kind, bool isNegative = false)
    {
        _item = item.ToAllianceShopItem();
        _shopKind = kind;
        Init(item, isNegative, null);
    }

    public void Buy()
    {
        // A price equal to the available points passes, so only a price that is strictly higher
        // shows the not-enough popup.
        if (_item.GetItemPrice(_shopKind) > Game.State.AllianceShop.GetPoints(_shopKind))
        {
            Game.UI.OpenPopup(PopupId.OkDialogPopUp, new OkContent.Data()
            {
                Content = ScriptLocalization.AllianceShopNotEnoughPopUp
            });
            return;
        }

        var popupData = new AllianceShopItemContent.Data
        {
            item = _item,
            kind = _shopKind
        };

        Game.UI.OpenPopup(PopupId.AllianceShopItemPopup, popupData);
    }
}
