using Flibustiers.Client.Assets.System.Core;
using BelneVo.Flibustiers.Common.Api;

namespace Flibustiers.Client.System.Core.Extensions
{
    public static class AllianceShopItemEx
    {
        /// <summary>
        /// The price in the points the shop kind takes: prestige for the Store, loyalty otherwise.
        /// </summary>
        public static ulong GetItemPrice(this AllianceShopItem item, AllianceShopKind kind)
        {
            return kind == AllianceShopKind.Store ? item.PrestigePointsPrice : item.LoyaltyPointsPrice;
        }

        /// <summary>
        /// The item's shop data, or null when the game data has none.
        /// </summary>
        public static ShopItemDescriptor ToShopItemDescriptor(this AllianceShopItem item)
        {
            ShopItemDescriptor descriptor;
            return Game.Data.TryGetShopItemById(item.ItemId, out descriptor) ? descriptor : null;
        }
    }
}
