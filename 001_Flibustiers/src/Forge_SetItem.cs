/*
 * Shows one equipment set as a panel with its localized name and description, a table of set
 * bonuses per level, and the set's equipment in one of three layouts. Init chooses the layout.
 * With inStock, stock widgets reflect what the player owns; otherwise FillContainer shows compact
 * previews or full entries depending on IsOpened. OpenDetailInfo flips IsOpened, rebuilds the
 * equipment or preview list and reports the new state to the callback passed to Init. Preview
 * clicks always open the craft tab, while stock clicks open item info for owned items and the
 * craft tab otherwise.
 */
using Binding;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts;
using Flibustiers.Client.System.Scripts.Components.GUI.Tabs;
using I2.Loc;
using BelneVo.Flibustiers.Common.Api;
using System;
using UnityEngine;

public class Forge_SetItem : AnItemsPanel
{
    [SerializeField] private GenericBindableWidget _itemPreviewPrefab;
    [SerializeField] private Transform _previewsContainer;

    [SerializeField] private Forge_EquipmentItem _itemPrefab;
    [SerializeField] private Transform _equipmentContainer;

    [SerializeField] private GenericItemWidget _itemStockPrefab;

    [SerializeField] private Transform _setBonusesContainer;
    [SerializeField] private GenericBindableWidget _setBonusItemPrefab;

    /// <summary>
    /// Set by Init; Name, Description and SetTier read it, so binding before Init would dereference
    /// null.
    /// </summary>
    SetDescriptor _data;
    /// <summary>
    /// Optional, and may stay null; OpenDetailInfo invokes it with the set and the new open state.
    /// </summary>
    Action<SetDescriptor, bool> _callback;

    /// <summary>
    /// Localization key is the set's cropped id plus "_Name".
    /// </summary>
    [Bindable]
    public string Name => ScriptLocalization.Get($"{_data.CroppedId}_Name");

    [Bindable]
    public string Description => ScriptLocalization.Get($"{_data.CroppedId}_Desc");

    [Bindable]
    public bool IsOpened { get; set; }

    [Bindable(ReturnType = typeof(ItemRarityKind))]
    public Enum SetTier => (ItemRarityKind)_data.Tier;

    public void Init(SetDescriptor data, bool inStock = false, bool isOpened = false, Action<SetDescriptor, bool> onClickCallBack = null)
    {
        _data = data;
        _callback = onClickCallBack;
        IsOpened = isOpened;

        if (inStock)
        {
            RefillItems(_itemsContainer, 
                _itemStockPrefab, 
                Game.Data.GetEquipmentDescriptorsByCroppedSetId(_data.CroppedId),
                SetupSetEquipmentItem);
        }
        else
        {
            FillContainer();
        }

        // Running index shared across setup calls: it advances once per bonus widget, so the n-th
        // widget set up reads the n-th boost of every level.
        int boost = 0;
        ResetItems(_setBonusesContainer
            , _setBonusItemPrefab, 
            data.Levels[0].ProvidedBoosts,
            (widget, item) => 
            {
                widget.SetValue("Name", item.GetLocalizedName());
                widget.SetValue("Back", false);
                // Draws a separator under every row except the last; with three boosts, rows 0 and
                // 1 get a line.
                widget.SetValue("Line", data.Levels[0].ProvidedBoosts.IndexOf(item) != data.Levels[0].ProvidedBoosts.Count - 1);

                // Percent kinds are recognized by the enum name's suffix; their raw value is shown
                // divided by ten with a plus sign, so 25 becomes "+2.5%", while other kinds show
                // the bare value.
                var isPercent = item.Kind.ToString().EndsWith("Percent");

                // Reads levels 0 to 5, so the set needs at least six levels whose boost lists line
                // up with level 0's by position.
                for (var i = 0; i < 6; i++)
                {
                    var value=(float)data.Levels[i].ProvidedBoosts[boost].Value;
                    widget.SetValue("Val" + (i + 1), isPercent ? $"+{value / 10f}%" : $"{value}" );
                }
                boost++;
            });

        // Makes the new state visible to the bindings only after every container has been built.
        MakeBindReadyAndRebindAll();
    }

    public void OpenDetailInfo()
    {
        IsOpened = !IsOpened;
        FillContainer();
        _callback?.Invoke(_data, IsOpened);

        // Rebinds after the callback so the bound IsOpened reflects the toggle.
        RebindAll();
    }

    void FillContainer()
    {
        // Both containers are cleared so that only the layout for the current IsOpened state is
        // populated.
        ClearContainer(_equipmentContainer);
        ClearContainer(_previewsContainer);

        if (IsOpened)
        {
            FillItems(_equipmentContainer, _itemPrefab,
                Game.Data.GetEquipmentDescriptorsByCroppedSetId(_data.CroppedId), 
                (item, descriptor) =>
                {
                    item.RecipeDesc = Game.Data.GetCraftRecipeDescriptor(descriptor.CroppedId);
                });
        }
        else
        {
            FillItems(_previewsContainer, _itemPreviewPrefab,
                Game.Data.GetEquipmentDescriptorsByCroppedSetId(_data.CroppedId), 
                (widget, descriptor) =>
                {
                    widget.SetValue("Image", IconPreloader.LoadIcon(new ItemId(descriptor.CroppedId)));
                    widget.Click = () =>
                    {
                        Game.UI.Manager.SetBackCallback(null);
                        Game.UI.GetTab<Forge_CraftItemTab>(WindowId.CraftEquipmentItem).Open(Game.Data.GetCraftRecipeDescriptor(descriptor.CroppedId));
                    };
                });
        }
    }
    
    /// <summary>
    /// Ownership is checked by cropped id. Owned items bind the actual inventory item, and missing
    /// ones bind a bare ItemId.
    /// </summary>
    void SetupSetEquipmentItem(GenericItemWidget widget,EquipmentDescriptor descriptor)
    {
        var itemId = new ItemId(descriptor.CroppedId);
        var playerHaveSameItem = Game.State.Inventory.IsItemPresentInInventory(itemId.CroppedId);
        if (playerHaveSameItem)
        {
            widget.Init(Game.State.Inventory.GetEquipmentItem(descriptor));
        }
        else
        {
            widget.Init(new ItemId(descriptor.CroppedId), false, true);
        }
    
        // playerHaveSameItem is captured when the widget is set up, so the click action follows
        // ownership at that moment, not at click time.
        widget.Click += () =>
        {
            if (playerHaveSameItem)
            {
                Game.UI.GetTab<Equipment_ItemInfoTab>(WindowId.EquipmentItemInfoWide).Open(Game.State.Inventory.GetEquipmentItem(descriptor).UID);
            }
            else
            {
                Game.UI.GetTab<Forge_CraftItemTab>(WindowId.CraftEquipmentItem).Open(Game.Data.GetCraftRecipeDescriptor(descriptor.CroppedId));
            }
        };
    }
    
}
