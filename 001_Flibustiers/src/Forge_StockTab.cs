/*
 * Shows the player's stock as a scrolling list in one of three modes: materials, equipment that is
 * not in any set, and equipment that belongs to sets. Each Enable method switches the mode,
 * rebuilds that mode's list from game state, refreshes the InfiniteScroll and rebinds the
 * empty-state flags. ActivateCore reloads only the current mode's list when the tab opens. The
 * scroll then pulls rows through GetItemCount and GetListItem, which both read the current mode's
 * list, so that list must be built before the scroll asks for rows.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Flibustiers.Client.Assets.System.Core;
using static Flibustiers.Client.Assets.System.Core.Game;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Core.Extensions;
using BelneVo.Flibustiers.Common.Api;

public class Forge_StockTab : AnItemsTab, IContentFiller
{
    [SerializeField]
    protected InfiniteScroll _infiniteScroll;

    [SerializeField]
    protected GenericItemWidget _itemPrefab;

    /// <summary>
    /// Row data for each mode. A list stays null until its mode is first loaded, and each reload
    /// replaces it with a new list.
    /// </summary>
    protected List<EquipmentItem> _dataEquipment;
    protected List<InventoryItem> _dataMaterials;
    protected List<EquipmentItem> _dataSetEquipment;
    protected enum StockTabType
    {
        Equipment,
        Materials,
        Sets
    }
    /// <summary>
    /// Starts on Materials, so a first EnableMaterials call returns early and the materials list is
    /// first filled by ActivateCore.
    /// </summary>
    protected StockTabType _tabType = StockTabType.Materials;
    private InfiniteScroll.ScrollPosition _position;
    private const string SetResearchId = "Tech101";

    [Binding.Bindable]
    public int Filter
    {
        // Exposes the mode as its enum ordinal: Equipment 0, Materials 1, Sets 2.
        get { return Convert.ToInt32(_tabType); }
    }

    [Binding.Bindable]
    public bool ShowNoEqipment
    {
        // The && short-circuits, so the count is read only in Equipment mode, when that list has
        // been built; the other two flags work the same way.
        get { return _tabType == StockTabType.Equipment && _dataEquipment.Count == 0; }
    }

    [Binding.Bindable]
    public bool ShowNoMaterials
    {
        get { return _tabType == StockTabType.Materials && _dataMaterials.Count == 0; }
    }

    [Binding.Bindable]
    public bool ShowNoSets
    {
        get { return _tabType == StockTabType.Sets && _dataSetEquipment.Count == 0; }
    }

    public virtual void EnableMaterials()
    {
        // Choosing the mode that is already current does nothing, so its list is not rebuilt and
        // the scroll is not refreshed.
        if (_tabType == StockTabType.Materials)
        {
            return;
        }

        _tabType = StockTabType.Materials;
        // Sorted by rarity from high to low, then by count from high to low, then by CroppedId.
        // For example, two materials of equal rarity with counts 5 and 12 list the 12 first.
        _dataMaterials = State.Inventory.GetMaterials()
            .OrderByDescending(g => g.Rarity)
            .ThenByDescending(g => g.Count)
            .ThenBy(g => g.CroppedId)
            .ToList();
        if (_infiniteScroll != null)
        {
            _infiniteScroll.RebuildContent();
            _infiniteScroll.StopMovement();
        }
        RebindAll();
    }

    public virtual void EnableInventory()
    {
        if (_tabType == StockTabType.Equipment)
        {
            return;
        }

        _tabType = StockTabType.Equipment;
        // Drops items that belong to a set, since the Sets mode shows those, then keeps one item
        // per descriptor-with-level id through EquipmentItemComparer. Three copies of the same
        // item at the same level therefore show as one row. OrderByDescending is stable, so items
        // of equal rarity keep their order.
        _dataEquipment = State.Equipment.GetAllItems() // List of all equipment
            .Where(item => !State.Inventory.IsItemInSet(item.CroppedId()))
            .Distinct(new EquipmentItemComparer())
            .OrderByDescending(g => new ItemId(g.EquipmentDescriptorWithLevelCroppedId).Rarity) // Show items by rarity
            .ToList();
        if (_infiniteScroll != null)
        {
            _infiniteScroll.RebuildContent();
            _infiniteScroll.StopMovement();
        }
        RebindAll();
    }

    public virtual void EnableSets()
    {
        if (_tabType == StockTabType.Sets)
        {
            return;
        }

        _tabType = StockTabType.Sets;
        _dataSetEquipment = State.Inventory.GetEquipmentSetItems()
            .OrderByDescending(g => new ItemId(g.EquipmentDescriptorWithLevelCroppedId).Rarity)
            .ToList();
        if (_infiniteScroll != null)
        {
            _infiniteScroll.RebuildContent();
            _infiniteScroll.StopMovement();
        }
        RebindAll();
    }

    /// <summary>
    /// Rebuilds only the list for the mode already selected, using the same queries as the Enable
    /// methods, then readies the bindings.
    /// </summary>
    protected override void ActivateCore(object data)
    {
        switch (_tabType)
        {
            case StockTabType.Equipment:
                _dataEquipment = State.Equipment.GetAllItems()
                    .Where(item => !State.Inventory.IsItemInSet(item.CroppedId()))
                    .Distinct(new EquipmentItemComparer())
                    .OrderByDescending(g => new ItemId(g.EquipmentDescriptorWithLevelCroppedId).Rarity)
                    .ToList();
                break;
            case StockTabType.Materials:
                _dataMaterials = State.Inventory.GetMaterials()
                    .OrderByDescending(g => g.Rarity)
                    .ThenByDescending(g => g.Count)
                    .ThenBy(g => g.CroppedId)
                    .ToList();
                break;
            case StockTabType.Sets:
                _dataSetEquipment = State.Inventory.GetEquipmentSetItems()
                    .OrderByDescending(g => new ItemId(g.EquipmentDescriptorWithLevelCroppedId).Rarity)
                    .ToList();
                break;
        }

        MakeBindReadyAndRebindAll();
    }

    /// <summary>
    /// Builds or refills one row. A passed-in obj is reused; otherwise the prefab is instantiated.
    /// The widget is then initialised from the current mode's list at index.
    /// </summary>
    public GameObject GetListItem(int index, int itemType, GameObject obj)
    {
        GenericItemWidget newWidget;
        switch (_tabType)
        {
            case StockTabType.Equipment:
                if (obj == null)
                {
                    obj = Instantiate(_itemPrefab.gameObject);
                }
                newWidget = obj.GetComponent<GenericItemWidget>();
                newWidget.Init(_dataEquipment[index]);
                // The handler captures index and reads the list only when clicked, then opens item
                // info for that row's UID. In Equipment mode that is the copy that Distinct kept.
                newWidget.Click = () => Game.UI.GetTab<Equipment_ItemInfoTab>(WindowId.EquipmentItemInfoWide).Open(_dataEquipment[index].UID);
                // Equipment and set rows get a fixed height of 320 with their width unchanged.
                // Material rows are not resized here.
                obj.GetComponent<RectTransform>().sizeDelta = new Vector2(obj.GetComponent<RectTransform>().sizeDelta.x,
                    320f);
                break;
            case StockTabType.Materials:
                if (obj == null)
                {
                    obj = Instantiate(_itemPrefab.gameObject);
                }
                // Material rows get no click handler.
                obj.GetComponent<GenericItemWidget>().Init(_dataMaterials[index], false, false);
                break;
            case StockTabType.Sets:
                if (obj == null)
                {
                    obj = Instantiate(_itemPrefab.gameObject);
                }
                newWidget = obj.GetComponent<GenericItemWidget>();
                newWidget.Init(_dataSetEquipment[index]);
                newWidget.Click = () => Game.UI.GetTab<Equipment_ItemInfoTab>(WindowId.EquipmentItemInfoWide).Open(_dataSetEquipment[index].UID);
                obj.GetComponent<RectTransform>().sizeDelta = new Vector2(obj.GetComponent<RectTransform>().sizeDelta.x,
                    320f);
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }

        return obj;
    }

    /// <summary>
    /// Must match the list that GetListItem indexes. Throws for a mode value outside the enum.
    /// </summary>
    public int GetItemCount()
    {
        switch (_tabType)
        {
            case StockTabType.Equipment:
                return _dataEquipment.Count;
            case StockTabType.Materials:
                return _dataMaterials.Count;
            case StockTabType.Sets:
                return _dataSetEquipment.Count;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// Every row uses one layout, so every index reports type 0.
    /// </summary>
    public int GetItemType(int index)
    {
        return 0;
    }

    /// <summary>
    /// Opens the general information window on the fixed SetResearchId entry.
    /// </summary>
    public void OpenSetResearch()
    {
        Game.UI.GetTab<GeneralInfoTab>(WindowId.GeneralInformation).Open(SetResearchId);
    }
}
