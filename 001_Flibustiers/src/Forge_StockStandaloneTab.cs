/*
 * A standalone stock tab that switches among equipment, materials and set equipment and exposes
 * the active list as one bound collection. Each switch stops scrolling and jumps to the top.
 * Switching to equipment or sets does nothing if that type is already active; otherwise it
 * rebuilds the list without duplicates, orders it by rarity from highest to lowest and rebinds.
 */
using Binding;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.System.Core.Extensions;
using BelneVo.Flibustiers.Common.Api;
using System.Linq;

public class Forge_StockStandaloneTab : Forge_StockTab
{
    /// <summary>
    /// An unmatched tab type yields default, a null collection.
    /// </summary>
    [Bindable]
    private Collection InventoryItemCollection => _tabType switch
    {
        StockTabType.Equipment => new Collection(_dataEquipment),
        StockTabType.Materials => new Collection(_dataMaterials),
        StockTabType.Sets => new Collection(_dataSetEquipment),
        _ => default
    };

    public override void EnableMaterials()
    {
        base.EnableMaterials();
        _scrollRect.StopMovement();
        _scrollRect.verticalNormalizedPosition = 1f;
    }

    public override void EnableInventory()
    {
        if (_tabType == StockTabType.Equipment)
            return;

        _scrollRect.StopMovement();
        _scrollRect.verticalNormalizedPosition = 1f;
        _tabType = StockTabType.Equipment;
        // Loose equipment excludes items belonging to a set, since those appear under the Sets
        // tab.
        _dataEquipment = Game.State.Equipment.GetAllItems()
            .Where(item => !Game.State.Inventory.IsItemInSet(item.CroppedId()))
            .Distinct(new EquipmentItemComparer())
            .OrderByDescending(g => new ItemId(g.EquipmentDescriptorWithLevelCroppedId).Rarity)
            .ToList();
        RebindAll();
    }

    public override void EnableSets()
    {
        if (_tabType == StockTabType.Sets)
            return;

        _scrollRect.StopMovement();
        _scrollRect.verticalNormalizedPosition = 1f;
        _tabType = StockTabType.Sets;
        // Duplicates are collapsed by EquipmentItemComparer before sorting, so each set item
        // appears once.
        _dataSetEquipment =
            Game.State.Inventory.GetEquipmentSetItems()
                .Distinct(new EquipmentItemComparer())
                .OrderByDescending(g => new ItemId(g.EquipmentDescriptorWithLevelCroppedId).Rarity)
                .ToList();
        RebindAll();
    }
}
