/*
 * Inventory item helpers: localized text through an ItemId built from Itemid, a resource test, and
 * equality by CroppedId.
 */
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.Utils;
using Debug = UnityEngine.Debug;

namespace Flibustiers.Client.System.Core.Extensions
{
    public static class InventoryItemEx
    {
        public static string GetLocalizedName(this InventoryItem @this)
        {
            return new ItemId(@this.Itemid).GetLocalizedName();
        }
        
        public static string GetLocalizedDescription(this InventoryItem @this)
        {
            return new ItemId(@this.Itemid).GetLocalizedDescription();
        }

        public static bool IsResource(this InventoryItem @this)
        {
            // GoldGong is not counted here, though ItemKind.IsResource counts it.
            return @this.Kind == ItemKind.Food || @this.Kind == ItemKind.Iron || @this.Kind == ItemKind.Gold
                || @this.Kind == ItemKind.Wood || @this.Kind == ItemKind.Stone;
        }

        public static bool EqualsEx(this InventoryItem x, InventoryItem y)
        {
            return x.CroppedId == y.CroppedId;
        }
    }
}
