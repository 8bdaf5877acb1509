/*
 * Extension methods that pick the Store or the Shop side of Game.State.AllianceShop for each shop
 * action: points, point name, item list and buying. Each one tests only for
 * AllianceShopKind.Store, so any other kind value takes the loyalty (Shop) branch.
 */
using System.Collections.Generic;
using Flibustiers.Client.Assets.System.Core;
using BelneVo.Flibustiers.Common.Api;

namespace Flibustiers.Client.System.Core.Extensions
{
    /// <summary>
    /// The alliance shop by its kind: the Shop sells for the member's loyalty points, the Store
    /// takes items in for the alliance's prestige points.
    /// </summary>
    public static class AllianceShopKindEx
    {
        public static ulong GetUserPoints(this AllianceShopKind kind)
        {
            return Game.State.AllianceShop.GetPoints(kind);
        }

        public static string PointName(this AllianceShopKind kind)
        {
            // The Store shows the prestige term and every other kind the loyalty term, looked up
            // through I2 localization each time the method is called.
            return kind == AllianceShopKind.Store
                ? I2.Loc.ScriptLocalization.Get("PrestigePoints_Name")
                : I2.Loc.ScriptLocalization.Get("LoyaltyPoints_Name");
        }

        public static List<AllianceShopItem> GetItems(this AllianceShopKind kind)
        {
            return kind == AllianceShopKind.Store ? Game.State.AllianceShop.StoreItems : Game.State.AllianceShop.ShopItems;
        }

        public static void BuyItems(this AllianceShopKind kind, string itemId, ulong count)
        {
            // Store requests go to AddItemsToAllianceShop and all other kinds to BuyItems; both
            // get the same item id and count.
            if (kind == AllianceShopKind.Store)
            {
                Game.State.AllianceShop.AddItemsToAllianceShop(itemId, count);
            }
            else
            {
                Game.State.AllianceShop.BuyItems(itemId, count);
            }
        }
    }
}
