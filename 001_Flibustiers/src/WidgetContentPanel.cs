/*
 * Fills the inherited items container with one item widget per slot of a loot container
 * descriptor; loot must not be null.
 */
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;

public class WidgetContentPanel : AnItemsPanel
{
    public void Init(LootContainerDescriptor loot)
    {
        RefillItems(_itemsContainer, _item, loot.Slots, delegate(GenericItemWidget line, SlotItem item)
        {
            line.Init(item);
        }, null, -1);
    }

    [SerializeField]
    private GenericItemWidget _item;
}
