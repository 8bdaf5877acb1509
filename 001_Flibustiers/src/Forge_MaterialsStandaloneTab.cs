/*
 * Adds a second infinite scroll to the materials tab, listing the craft recipes that use the
 * selected material. ActivateCore hands the filler its three callbacks and then runs the base
 * activation. SelectMaterial rebuilds the recipe list only when the selected material changes, and
 * clears it on null.
 */
using System.Collections.Generic;
using System.Linq;
using Binding;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts;
using Flibustiers.Client.System.Scripts.Components;
using Flibustiers.Client.System.Scripts.Components.GUI.Tabs;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.Utils;
using UnityEngine;

public class Forge_MaterialsStandaloneTab : Forge_MaterialsTab
{
    [SerializeField] private InfiniteScrollFiller _equipmentInfiniteScrollFiller;
    [SerializeField] private Forge_EquipmentItem _equipmentPrefab;
    private List<EquipmentItem> _equipmentList;

    /// <summary>
    /// Recipes that use the selected material and pass InFilter. It is null before any selection
    /// and after a null selection.
    /// </summary>
    private List<CraftRecipeDescriptor> _data;
    private InfiniteScroll _equipmentInfiniteScroll;

    #region Properties

    [Bindable]
    private bool IsEquipmentAvailable
    {
        get { return _data != null && _data.Count != 0; }
    }

    #endregion

    protected override void ActivateCore(object data)
    {
        _equipmentInfiniteScroll = _equipmentInfiniteScrollFiller.InfiniteScroll;
        _equipmentInfiniteScrollFiller.Init(GetListItemFill, GetItemCountFill, GetItemTypeFill);

        base.ActivateCore(data);
    }

    #region Fill methods

    public GameObject GetListItemFill(int index, int itemType, GameObject obj)
    {
        if (obj == null)
            obj = Instantiate(_equipmentPrefab.gameObject);

        var rt = obj.GetComponent<RectTransform>();
        // Takes its size from the prefab, so reused and new rows match.
        rt.sizeDelta = _equipmentPrefab.GetComponent<RectTransform>().sizeDelta;
        var item = obj.GetComponent<Forge_EquipmentItem>();
        item.RecipeDesc = _data[index];

        return obj;
    }

    public int GetItemCountFill()
    {
        return _data.Count;
    }

    /// <summary>
    /// Every row uses one row type.
    /// </summary>
    public int GetItemTypeFill(int index)
    {
        return 1;
    }
    #endregion

    /// <summary>
    /// The list is rebuilt only when the selection differs from _selectedItem, so _selectedItem
    /// must still hold the previous item here. An empty result skips the scroll rebuild, and
    /// IsEquipmentAvailable is then false.
    /// </summary>
    public override void SelectMaterial(InventoryItem item)
    {
        if (item == null)
        {
            _data = null;
        }
        else if (_selectedItem == null || !_selectedItem.EqualsEx(item))
        {
            _data = Game.Data.GetAllCraftRecipes()
                    .Where(e => e.CroppedIngredientIds.Contains(item.CroppedId))
                    .Where(e => InFilter(e.EquipmentDescriptorCroppedId))
                    .ToList();

            if (IsEquipmentAvailable)
                _equipmentInfiniteScroll.RebuildContent();
        }

        base.SelectMaterial(item);
    }

    /// <summary>
    /// Same tier and set-tier checks as the equipment tab, but with no equipment-slot check and no
    /// exception handling.
    /// </summary>
    private bool InFilter(string equipmentId)
    {
        var descriptor = Game.Data.GetEquipmentItemDescriptor(equipmentId);
        if (descriptor == null) return false;
        if (descriptor.Tier == 0)
            return false;

        if(!string.IsNullOrEmpty(descriptor.CroppedSetId) && Game.State.BoostsBag.GetCurrentValue(BoostKind.SetTierUnlock) < (ulong)descriptor.Tier)
            return false;

        return descriptor.CanCraft && Game.State.BoostsBag.GetCurrentValue(BoostKind.ItemTierUnlock) >= (ulong)descriptor.Tier;
    }
}
