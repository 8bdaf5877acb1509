/*
 * Shows the owned inventory items that belong to the chosen shop category in an infinite scroll.
 * Clicking a push-package item expands its loot container contents just below it. The list holds
 * the items plus at most one null placeholder right after the selected item. GetItemType maps that
 * placeholder to view type 1 and every item to type 0, and GetListItem builds or reuses the
 * matching view. Changing the filter, activating the tab, and inventory changes that touch
 * non-resource items all repopulate the list and refresh the scroll.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Binding;
using I2.Loc;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using UnityEngine.UI;
using Flibustiers.Client.Assets.System.Core.Extensions;
using static Flibustiers.Client.Assets.System.Core.Game;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts.Analytics;
using Flibustiers.Client.System.Scripts.Components.GUI;

public class ItemStoreInventoryTab : ATab, IContentFiller
{
    [SerializeField]
    private InfiniteScroll _infiniteScroll;

    [SerializeField]
    private GenericItemWidget _itemPrefab;

    [SerializeField]
    private WidgetContentPanel _contentPanelPrefab;

    /// <summary>
    /// CategoryKind starts at 1, so the default is the first category.
    /// </summary>
    private ItemStoreTab.CategoryKind _filter = ItemStoreTab.CategoryKind.Treasure;

    private InventoryItem _selectedItem;

    [Bindable]
    private bool NoItems => _data.Count == 0;

    [Bindable]
    public int Filter
    {
        // The bound index is zero-based: index 0 maps to Treasure and index 4 to Military. Setting
        // the current value again does nothing.
        get { return (int) _filter - 1; }
        set
        {
            var actualFilterValue = (ItemStoreTab.CategoryKind)(value + 1);
            if (_filter != actualFilterValue)
            {
                _filter = actualFilterValue;
                PopulateItems();
                _infiniteScroll.RefreshContent(0);
            }
        }
    }

    /// <summary>
    /// Inventory entries plus an optional null placeholder that marks where the loot panel goes.
    /// </summary>
    List<InventoryItem> _data;

    protected override void ActivateCore(object data)
    {
        State.Inventory.OnListenInventoryChanged(Lifetime, RefillItemsOnInventoryChange);
        PopulateItems();
        _infiniteScroll.RefreshContent(0);
    }

    public GameObject GetListItem(int index, int itemType, GameObject obj)
    {
        // A null obj means the scroll has no view to reuse, so a prefab is instantiated for the
        // requested type.
        if (obj == null)
        {
            if (itemType == 0)
                obj = Instantiate(_itemPrefab.gameObject);
            else if (itemType == 1)
                obj = Instantiate(_contentPanelPrefab.gameObject);
        }
        if (itemType == 0)
        {
            SetupInventoryItem(obj.GetComponent<GenericItemWidget>(), _data[index]);
        }
        else if (itemType == 1)
        {
            var panel = obj.GetComponent<WidgetContentPanel>();
            panel.Init(Data.GetLootContainer(_selectedItem.Itemid));
            var rect = obj.GetComponent<RectTransform>();
            // The panel height grows with the number of slots: 3 slots give 3 * 110 + 100 = 430.
            rect.sizeDelta = new Vector2(rect.sizeDelta.x, Data.GetLootContainer(_selectedItem.Itemid).Slots.Count * 110 + 100);
        }
        return obj;
    }

    public int GetItemCount()
    {
        return _data.Count;
    }

    public int GetItemType(int index)
    {
        return _data[index] == null ? 1 : 0;
    }

    void PopulateItems()
    {
        // The category number goes into this filter string, so Boosts becomes "8_3;", which is
        // then passed to IsItemForShop.
        var filter = $"8_{(int)_filter};";
        _data = new List<InventoryItem>();
        // Keeps items with a positive count that are not containers and whose cropped id matches a
        // shop item that passes the category filter.
        var items = State.Inventory.AllItems()
            .AsEnumerable()
            .Where(i => i.Count > 0 && i.Kind != ItemKind.Container)
            .Where(i => Data.GetAllShopItems().Any(item => new ItemId(item.Id).CroppedId == i.CroppedId
                                                            && PurchaseShopItemsTab.IsItemForShop(item, filter)));

        foreach (var inventoryItem in items)
        {
            _data.Add(inventoryItem);
            // Puts the placeholder back after the selected item, so the expanded panel survives a
            // repopulate. If that item is gone, no placeholder is added.
            if (_selectedItem != null && inventoryItem.Itemid == _selectedItem.Itemid)
                _data.Add(null);
        }

        RaisePropertyChanged(nameof(NoItems));
    }

    void SetupInventoryItem(GenericItemWidget widget, InventoryItem inventoryItem)
    {
        widget.Init(inventoryItem, false, false);
        widget.BuyVisible = false;

        // Only push packages react to clicks, so only they can be expanded.
        if (inventoryItem.Kind == ItemKind.PushPackage)
        {
            widget.Click += () => WidgetOnClick(inventoryItem);
        }

        widget.MakeBindReadyAndRebindAll();
    }

    void WidgetOnClick(InventoryItem item)
    {
        // Clicks on the listed material chest ids are ignored.
        if (ItemStoreTab.MaterialChestIds.Any(id => id == item.Itemid))
        {
            return;
        }

        if (_selectedItem != item)
        {
            if (_selectedItem != null)
            {
                // The old placeholder is removed before the new index is computed, so the insert
                // position is correct after the shift. If the old item is no longer in the list,
                // the selection is simply dropped.
                var itemIndex = _data.IndexOf(_selectedItem);
                if (itemIndex >= 0)
                    _data.RemoveAt(itemIndex + 1);
                else
                    _selectedItem = null;
            }
            var selectedItemIndex = _data.IndexOf(item) + 1;
            _data.Insert(selectedItemIndex, null);
            _selectedItem = item;
        }
        else
        {
            // Clicking the expanded item again removes its placeholder and collapses it.
            _data.RemoveAt(_data.IndexOf(_selectedItem) + 1);
            _selectedItem = null;
        }

        _infiniteScroll.RefreshContent();
    }

    void RefillItemsOnInventoryChange(InventoryItems list)
    {
        // Repopulates only if some changed item is not a resource or a resource container; changes
        // that touch only resources leave the list as it is.
        if (list.Items.Any(item => item.Kind != ItemKind.ResourceContainer
                        && item.Kind != ItemKind.Resource
                        && !item.IsResource()))
        {
            PopulateItems();
            _infiniteScroll.RefreshContent();
        }
    }
}
