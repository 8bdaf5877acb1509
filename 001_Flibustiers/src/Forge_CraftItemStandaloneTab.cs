/*
 * Builds the standalone forge crafting tab's four ingredient slots and their item widgets. On each
 * UI refresh, the base tab is updated first. Each slot is then filled either from the player's
 * selected inventory item or from a zero-count placeholder taken from the recipe or the running
 * craft. The slot widgets are then bound to callbacks that record a picked item and rarity through
 * the rarity panel. ChooseItemsByRarity applies one rarity to every widget at once.
 */
using static Flibustiers.Client.Assets.System.Core.Game;
using Flibustiers.Client.System.Core.Extensions;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.Utils;
using UnityEngine;

public class Forge_CraftItemStandaloneTab : Forge_CraftItemTab
{
    [SerializeField]
    private GenericItemListWidget[] _items;

    /// <summary>
    /// Holds one entry per ingredient slot; entries with count 0 are placeholders, not owned items.
    /// </summary>
    private InventoryItem[] _sectedItem = new InventoryItem[4];

    public override void UpdateUI()
    {
        base.UpdateUI();

        // Must run before SetupWidgets, which reads _sectedItem to build each widget.
        SetupSelectItems();
        SetupWidgets();
    }

    void SetupSelectItems()
    {
        for (int i = 0; i < _sectedItem.Length; ++i)
        {
            if (_selectedSlotItems[i] != null)
                _sectedItem[i] = State.Inventory.GetEx(_selectedSlotItems[i]);
            else
            {
                var id = new ItemId(_recipeDesc.CroppedIngredientIds[i]);
                var croppedId = id.GetWithRarity().Str;
                // While crafting, non-resource ingredients show the queue's source item instead of
                // the recipe's default id.
                if (InProgress)
                {
                    var item = State.CraftQueue.CraftedFrom.Items[i];
                    if (!item.IsResource())
                    {
                        if (State.CraftQueue.CraftedFromItem != null)
                            croppedId = State.CraftQueue.CraftedFromItem.EquipmentDescriptorWithLevelCroppedId;
                        else
                            croppedId = item.Itemid;
                    }
                }
                _sectedItem[i] = new InventoryItem(croppedId, 0);
            }
        }
    }

    void SetupWidgets()
    {
        for (int i = 0; i < _items.Length; ++i)
        {
            var itemId = new ItemId(_sectedItem[i].Itemid);
            // Copied so each callback captures its own slot rather than the shared loop variable.
            var index = i;
            _items[i].Init(itemId, (currItem) =>
            {
                // A null pick falls back to the current selection and restores the widget's rarity
                // to match it.
                if (currItem == null)
                {
                    currItem = _sectedItem[index];
                    _items[index].SetChoosenRarity((int)currItem.Rarity);
                }
                SelectItemRarity(currItem, index);
            });
            _items[i].SetActive(true, (int)_sectedItem[i].Rarity);
        }
    }

    void SelectItemRarity(InventoryItem item, int index)
    {
        if (IsRarityPanelAvailable(index))
        {
            InitRarityPanelForItem(index);
            ChooseItemRarity((int)item.Rarity);

            // Compared before overwriting, so the widget stays active only when the cropped id is
            // unchanged.
            var sameCroppedId = _sectedItem[index].CroppedId == item.CroppedId;
            _sectedItem[index] = item;
            if (item.Count != 0)
                _items[index].SetActive(sameCroppedId, (int)_sectedItem[index].Rarity);

            CloseItemRarityPanel();
        }
    }

    public void ChooseItemsByRarity(int rarity)
    {
        for (int i = 0; i < _items.Length; ++i)
        {
            _items[i].SetChoosenRarity(rarity);
            var item = _items[i].GetChoosenItem;
            // Widgets whose chosen item has no stock keep the new rarity but change no selection.
            if (item.Count > 0)
            {
                _items[i].SetActive(true, rarity);
                SelectItemRarity(item, i);
            }
        }
    }

    void DeactivateWidgets()
    {
        _items.ForEach(widget => widget.SetActive(false, 0));
    }
}
