/*
 * Reads inventory items: Get returns a ulong count and GetEx returns the full InventoryItem, both
 * at a given moment in ticks; GetItemsByKind takes no time argument.
 */
using System.Collections.Generic;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Shared;

namespace BelneVo.Flibustiers.Common.ResourceSystem {
    public interface IInventory {
        ulong Get(string itemId, LocalTicks currentTicks);
        InventoryItem GetEx(string itemId, LocalTicks currentTicks);
        IEnumerable<InventoryItem> GetItemsByKind(ItemKind kind);
    }
}
