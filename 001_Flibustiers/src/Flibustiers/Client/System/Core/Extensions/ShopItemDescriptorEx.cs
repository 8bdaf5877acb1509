using BelneVo.Flibustiers.Common.Api;

namespace Flibustiers.Client.System.Core.Extensions
{
    public static class ShopItemDescriptorEx
    {
        /// <summary>
        /// The shop item as an unlimited alliance shop entry at its loyalty and prestige prices.
        /// </summary>
        public static AllianceShopItem ToAllianceShopItem(this ShopItemDescriptor item)
        {
            return new AllianceShopItem
            {
                ItemId = item.Id,
                LoyaltyPointsPrice = item.LoyaltyPoints,
                PrestigePointsPrice = item.PrestigePoints
            };
        }
    }
}
