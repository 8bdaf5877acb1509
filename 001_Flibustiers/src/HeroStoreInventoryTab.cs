/*
 * Lists shop items of one category in an infinite scroll, optionally only those the player holds,
 * and expands a clicked loot container into an inline panel. FillItemsList rebuilds _data and
 * inserts a null just after _selectedItem. The scroll reads _data through the IContentFiller
 * methods: each null entry becomes a content panel for _selectedItem. WidgetOnClick moves or
 * removes that null slot. Inventory changes refill the list one frame later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Binding;

using Flibustiers.Client.Assets.System.Core.Extensions;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts.Components.GUI;

using BelneVo.Flibustiers.Client.Api;
using BelneVo.Flibustiers.Common.Api;

using UnityEngine;
using UnityEngine.UI;

public class HeroStoreInventoryTab : ATab, IContentFiller
{
    [SerializeField]
    private InfiniteScroll _infiniteScroll;
    [SerializeField]
    private GenericItemWidget _itemPrefab;
    [SerializeField]
    private WidgetContentPanel _contentPanelPrefab;
    [SerializeField]
    private GoToggleGroup _toggleGroup;

    private bool _showOnlyExistsItems = false;
    /// <summary>
    /// Set by OpenOnMaterialsChest and cleared after ActivateCore has scrolled once.
    /// </summary>
    private bool _needScrollToMaterialsChest = false;

    /// <summary>
    /// Besides shop items, may hold a null marking the expanded panel's slot after _selectedItem.
    /// </summary>
    private List<ShopItemDescriptor> _data;

    public enum CategoryKind : int
    {
        Treasure = 1,
        Resources,
        Boosts,
        Bonuses,
        Military
    }

    private CategoryKind _filter = CategoryKind.Treasure;

    /// <summary>
    /// Exposes the category zero-based: Treasure (1) reads as 0 and Military (5) as 4, and the
    /// setter adds 1 back.
    /// </summary>
    [Bindable]
    public int Filter
    {
        get
        {
            return (int)_filter - 1;
        }
        set
        {
            var newFilter = (CategoryKind)(value + 1);
            // Reselecting the same category leaves the list alone; a real change refills it and
            // scrolls to the top.
            if (_filter == newFilter)
            {
                return;
            }

            _filter = newFilter;

            FillItemsList(true);
        }
    }

    [Bindable]
    private bool ShowOnlyExistsItems
    {
        get
        {
            return _showOnlyExistsItems;
        }
        set
        {
            _showOnlyExistsItems = value;

            // Refills on every set but keeps the scroll position.
            FillItemsList();
        }
    }

    private ShopItemDescriptor _selectedItem = null;

    public static readonly List<string> MaterialChestIds = new List<string>
    {
        "Loot101175",
        "Loot101176",
        "Loot101177",
        "Loot101178",
    };

    /// <summary>
    /// Writes the fields directly rather than through the setters, so nothing refills before the
    /// window opens; ActivateCore then fills the Treasure list with all items and scrolls to
    /// MaterialChestIds[0].
    /// </summary>
    public void OpenOnMaterialsChest()
    {
        _needScrollToMaterialsChest = true;
        _filter = CategoryKind.Treasure;
        _showOnlyExistsItems = false;
        OpenWindow();
    }

    public void Open(CategoryKind filter, string itemId = null)
    {
        _filter = filter;

        Open();

        if (!string.IsNullOrEmpty(itemId))
        {
            Flibustiers.Client.Assets.System.Core.Game.CoroutineProvider.StartCoroutine(ShowItem(itemId));
        }
    }

    private IEnumerator ShowItem(string itemId)
    {
        // Waits two frames before reading _data and the visible rows, giving activation time to
        // fill the list.
        yield return null;
        yield return null;
        var index = _data.FindIndex(i => i != null && i.Id == itemId);
        var visibleCount = _infiniteScroll.GetVisibleIndexList().Count;
        // Clamps so the view does not scroll past the end: with 20 entries and 6 visible, index 18
        // becomes min(18, 15) = 15. An absent id gives -1, which is passed on as is.
        _infiniteScroll.RefreshContent(Math.Min(index, _data.Count - visibleCount + 1));
    }

    protected override void ActivateCore(object data)
    {
        // Resets to the top only when navigation history moves forward.
        FillItemsList(HistoryMovingForward);

        Flibustiers.Client.Assets.System.Core.Game.State.Inventory.OnListenInventoryChanged(Lifetime, OnInventoryChanged);

        if (_needScrollToMaterialsChest)
        {
            // The toggle index is zero-based, matching Filter.
            _toggleGroup.SwitchToDelayed((int)CategoryKind.Treasure - 1);
            var index = _data.FindIndex(item => item != null && item.Id == MaterialChestIds[0]);
            _infiniteScroll.RefreshContent(index);
            _needScrollToMaterialsChest = false;
        }
    }

    public void SwitchExistsFilterState()
    {
        ShowOnlyExistsItems = !ShowOnlyExistsItems;
    }

    private void OnInventoryChanged(InventoryItems inventoryItems)
    {
        // Ignores changes made only of resources and travel permissions, and changes while the
        // list is empty.
        if (!inventoryItems.Items.Any(item => !item.IsResource() && item.Kind != ItemKind.TravelPermission) || _data.Count == 0)
        {
            return;
        }

        Flibustiers.Client.Assets.System.Core.Game.CoroutineProvider.StartCoroutine(WaitAndUpdate());
    }

    private IEnumerator WaitAndUpdate()
    {
        yield return null;

        FillItemsList();
    }

    private void FillItemsList(bool resetListPosition = false)
    {
        // Builds the shop tag, e.g. Boosts (3) gives "8_3". It is matched against the non-empty
        // parts of item.Shop split on ';'.
        var filter = 8 + "_" + ((int)_filter);

        _data = new List<ShopItemDescriptor>();
        if (ShowOnlyExistsItems)
        {
            _data = Flibustiers.Client.Assets.System.Core.Game.Data.GetAllShopItems()
                .Where(item =>
                        {
                            if (!item.Shop.Split(';').Where(i => !string.IsNullOrEmpty(i)).Contains(filter))
                            {
                                return false;
                            }

                            // Searches the whole inventory for each shop item. The item is kept
                            // only if the player holds a nonzero count.
                            var inventoryItem = Flibustiers.Client.Assets.System.Core.Game.State.Inventory.AllItems().Find(inventoryItem => inventoryItem.Itemid == item.Id);
                            if (inventoryItem == null || inventoryItem.Count == 0)
                            {
                                return false;
                            }
                            return true;
                        })
                .ToList();
        }
        else
        {
            _data = Flibustiers.Client.Assets.System.Core.Game.Data.GetAllShopItems()
                .Where(item =>
                        {
                            if (!item.Shop.Split(';').Where(i => !string.IsNullOrEmpty(i)).Contains(filter))
                            {
                                return false;
                            }
                            // Disabled shop items still appear when the player holds some.
                            return item.IsEnabled || Flibustiers.Client.Assets.System.Core.Game.State.Inventory.AllItems().Any(inventoryItem => inventoryItem.Itemid == item.Id && inventoryItem.Count != 0);
                        })
                .ToList();
        }

        // Restores the expansion slot if the selected item survived the refilter. Otherwise
        // _selectedItem stays set, but no panel shows.
        if (_selectedItem != null)
        {
            var selectedIndex = _data.FindIndex(item => item.Id == _selectedItem.Id);
            if (selectedIndex >= 0)
            {
                _data.Insert(selectedIndex + 1, null);
            }
        }

        if (resetListPosition)
        {
            _infiniteScroll.RefreshContent(0);
        }
        else
        {
            _infiniteScroll.RefreshContent();
        }

        RebindAll();
    }

    private void SetupInventoryItem(GenericItemWidget widget, ShopItemDescriptor shopItem)
    {
        var itemId = new ItemId(shopItem.Id);
        widget.Init(shopItem, itemId.CanApplyFromShop());
        // The buy control follows IsEnabled. Only loot containers get a click handler, so only
        // they can expand.
        widget.BuyVisible = shopItem.IsEnabled;

        if (itemId.Kind == ItemKind.LootContainer)
        {
            widget.Click += () => WidgetOnClick(shopItem);
        }
    }

    private void WidgetOnClick(ShopItemDescriptor item)
    {
        // Для сундуков с материалами не показывать содержимое
        if (ItemStoreTab.MaterialChestIds.Any(id => id == item.Id))
        {
            return;
        }

        // Example: [A,B,C], click B gives [A,B,null,C]. Then click A: the slot at 2 is removed and
        // a null is inserted at 1, giving [A,null,B,C]. Clicking the selected item again removes
        // its slot and clears the selection.
        if (_selectedItem != item)
        {
            if (_selectedItem != null)
            {
                var index = _data.FindIndex(i => i.Id == _selectedItem.Id);
                if (index >= 0)
                {
                    _data.RemoveAt(index + 1);
                }
                else
                {
                    // The old selection is no longer listed, so there is no slot to remove.
                    _selectedItem = null;
                }
            }

            var newIndex = _data.FindIndex(i => i.Id == item.Id) + 1;
            // Skips the insert when a slot already follows the item, so the panel is never
            // doubled.
            if (newIndex >= _data.Count || _data[newIndex] != null)
            {
                _data.Insert(newIndex, null);
            }
            _selectedItem = item;
        }
        else
        {
            _data.RemoveAt(_data.IndexOf(_selectedItem) + 1);
            _selectedItem = null;
        }

        _infiniteScroll.RefreshContent();
    }

    private void SetupLootContainer(WidgetContentPanel widget, ShopItemDescriptor shopItem)
    {
        widget.Init(Flibustiers.Client.Assets.System.Core.Game.Data.GetLootContainer(shopItem.Id));

        var rt = widget.GetComponent<RectTransform>();
        // Panel height is 110 per slot plus 100, e.g. 3 slots give 430.
        rt.sizeDelta = new Vector2(rt.sizeDelta.x, Flibustiers.Client.Assets.System.Core.Game.Data.GetLootContainer(shopItem.Id).Slots.Count * 110 + 100);
    }

    /// <summary>
    /// obj is a recycled object of the same type, or null. Only null makes a new instance from the
    /// prefab matching itemType: 0 for an item widget, 1 for a loot panel.
    /// </summary>
    public GameObject GetListItem(int index, int itemType, GameObject obj)
    {
        if (itemType == 0)
        {
            obj = obj ?? Instantiate(_itemPrefab.gameObject);
        }
        if (itemType == 1)
        {
            obj = obj ?? Instantiate(_contentPanelPrefab.gameObject);
        }
        if (itemType == 0)
        {
            SetupInventoryItem(obj.GetComponent<GenericItemWidget>(), _data[index]);
        }
        if (itemType == 1)
        {
            SetupLootContainer(obj.GetComponent<WidgetContentPanel>(), _selectedItem);
        }
        return obj;
    }

    public int GetItemCount()
    {
        return _data.Count;
    }

    public int GetItemType(int index)
    {
        // A null entry is the expanded panel's slot.
        return _data[index] == null ? 1 : 0;
    }
}
