/*
 * Shows the inventory gems in a standalone list. Renew clears the container, records whether any
 * gems exist, sorts them, fills the container with gem widgets through SetupItem, resets the
 * scroll and rebinds.
 */
using System.Linq;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using Flibustiers.Client.Assets.System.Core;

public class Workshop_CacheStandaloneTab : Workshop_CacheTab
{
    [SerializeField] private GenericItemGemWidget _gemItemPrefab;

    protected override void Renew()
    {
        ClearContainer(_itemsContainer);
        var items = Game.State.Inventory.GetGems();
        HaveItems = items.Count != 0;
        // Rarest gems come first, then larger stacks, with CroppedId ascending breaking ties.
        items = items
            .OrderByDescending(g => g.Rarity)
            .ThenByDescending(g => g.Count)
            .ThenBy(g => g.CroppedId)
            .ToList();
        FillItems(_itemsContainer, _gemItemPrefab, items, SetupItem);
        ResetScrollPosition(true);
        MakeBindReadyAndRebindAll();
    }

    private void SetupItem(GenericItemGemWidget widget, InventoryItem item)
    {
        widget.Init(item);
    }
}
