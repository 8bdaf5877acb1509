/*
 * Classifies item ids and kinds for inventory and shop: whether they apply in bulk or from the
 * shop, which UI category they belong to, and whether they are resource cards. It also produces
 * their localized names, rarities, amounts and descriptions. Names and descriptions come from keys
 * built on CroppedId, and when a template holds {0}, GetLocalizedNumber fills it from the item's
 * number and suffix. Boosters go through Game.Data booster descriptors and BoosterDescriptorEx
 * instead. ItemKingEx maps ItemKind values to combat unit and resource types.
 */
using Flibustiers.Client.Assets.System.Core;
using I2.Loc;
using BelneVo.Flibustiers.Common.Api;
using Debug = UnityEngine.Debug;

namespace Flibustiers.Client.System.Core.Extensions
{
    public static class ItemIdEx
    {
        /// <summary>
        /// True only for the twelve listed kinds; any other ItemKind returns false.
        /// </summary>
        public static bool CanApplyMultiple(this ItemId @this)
        {
            switch (@this.Kind)
            {
                case ItemKind.BoosterConstruction:
                case ItemKind.BoosterTraining:
                case ItemKind.BoosterExcavation:
                case ItemKind.BoosterAgriculture:
                case ItemKind.BoosterRunicCarving:
                case ItemKind.BoosterManufactury:
                case ItemKind.VipTicket:
                case ItemKind.VipItem:
                case ItemKind.HeroEquipment:
                case ItemKind.HeroItem: 
                case ItemKind.CardTimeBoost:
                case ItemKind.Booster:
                    return true;
                default:
                    return false;
            }
        }
        
        /// <summary>
        /// Kinds not listed fall into ItemCategory.Other.
        /// </summary>
        public static ItemCategory ToCategory(this ItemId @this)
        {
            switch (@this.Kind)
            {
                case ItemKind.Iron:
                case ItemKind.Food: 
                case ItemKind.Wood:
                case ItemKind.Stone:
                case ItemKind.Gold:
                case ItemKind.GoldGong: 
                case ItemKind.BoosterConstruction:
                case ItemKind.BoosterTraining:
                case ItemKind.BoosterExcavation:
                case ItemKind.BoosterAgriculture:
                case ItemKind.BoosterRunicCarving:
                case ItemKind.BoosterManufactury:
                    // Resource kinds and the six Booster* card kinds share the Resources category.
                    return ItemCategory.Resources;
                case ItemKind.CardTimeBoost:
                    return ItemCategory.TimeBooster;
                case ItemKind.VipTicket:
                case ItemKind.VipItem:
                case ItemKind.ResetSkill:
                    return ItemCategory.VIPItem;
                case ItemKind.HeroEquipment:
                case ItemKind.HeroItem:
                case ItemKind.Translator:
                case ItemKind.AddSexMenu:
                case ItemKind.AddSexWomen:
                case ItemKind.Skin1:
                case ItemKind.Skin2:
                case ItemKind.Skin3:
                case ItemKind.Skin4:
                case ItemKind.Skin5:
                    return ItemCategory.HeroItem;
                case ItemKind.BuildingRefreshTime:
                case ItemKind.DoctoriesRefreshTime:
                case ItemKind.ArmyRefreshTime:
                    return ItemCategory.ArmyBoosters;
                case ItemKind.Equipment:
                    return ItemCategory.Equipment;
                case ItemKind.Gem:
                    return ItemCategory.Gem;
                case ItemKind.Material:
                    return ItemCategory.Material;
                case ItemKind.Booster:
                    // Boosters whose Str is exactly "Booster25" through "Booster28" are shields;
                    // any other booster, such as "Booster24" or "Booster29", is a resource
                    // booster.
                    for (int i = 25; i <= 28; i++)
                    {
                        if (@this.Str == "Booster" + i)
                        {
                            return ItemCategory.Shield;
                        }
                    }
                    return ItemCategory.ResBooster;
                case ItemKind.Pawn:
                case ItemKind.ChampionMilitia:
                case ItemKind.ChampionExperienced:
                case ItemKind.ChampionVeteran:
                case ItemKind.ChampionNoble:
                case ItemKind.ChampionLegionary:
                    return ItemCategory.Unit;
                default:
                    return ItemCategory.Other;
            }
        }

        public static string GetLocalizedName(this ItemId @this)
        {
            if (@this.Kind == ItemKind.Booster)
            {
                // Booster names come from the booster descriptor found by CroppedId, not from an
                // item key.
                var boosterDescriptor = Game.Data.GetBooster(@this.CroppedId);
                return boosterDescriptor.GetLocalizedName();
            }
            
            // The capitalized "_Name" key is tried first, then lowercase "_name" when it yields
            // null or empty.
            string localizedName = ScriptLocalization.Get(@this.CroppedId + "_Name");
            if (string.IsNullOrEmpty(localizedName))
                localizedName = ScriptLocalization.Get(@this.CroppedId + "_name");
            
            // Templates containing {0} get the item's amount or duration from GetLocalizedNumber.
            if (localizedName != null && localizedName.Contains("{0}"))
                localizedName = string.Format(localizedName, @this.GetLocalizedNumber());

            return localizedName;
        }

        public static string GetLocalizedRarity(this ItemId @this)
        {
            // The key is "Rarity_" followed by the Rarity value's string form.
            return ScriptLocalization.Get("Rarity_" + @this.Rarity);
        }

        public static string GetLocalizedNumber(this ItemId @this, bool longLocalization = true)
        {
            if (@this.Kind == ItemKind.Booster)
            {
                // Here the booster is looked up by Str, while the name and description use
                // CroppedId.
                var boosterDescriptor = Game.Data.GetBooster(@this.Str);
                switch (boosterDescriptor.Value.Kind)
                {
                    case BoostKind.DiscountPublicHall:
                        // Public hall discounts show with a leading minus.
                        return "-" + boosterDescriptor.Value.GetStringValue();
                    case BoostKind.BuildingRefreshTime:
                    case BoostKind.DoctoryRefreshTime:
                    case BoostKind.Army_Time:
                        // Time-based boosters use the descriptor's TimeStr, trimmed, with its unit
                        // letter localized.
                        return LocilizeBoosterTimeStr(boosterDescriptor.TimeStr.Trim());
                    default:
                        return boosterDescriptor.Value.GetStringValue().Trim();
                }
            }

            // Outside boosters, the suffix decides the format; it is case-sensitive, so 'M' is a
            // large amount while 'm' is a time.
            switch (@this.NumberSuffix)
            {
                case 'k':
                case 'K':
                case 'M':
                case 'B':
                    return @this.Number.ToResourceString(false);
                case 'h':
                case 'm':
                case 's':
                case 'd':
                    // Every time suffix treats Number as seconds.
                    var ts = global::System.TimeSpan.FromSeconds(@this.Number);
                    // Exactly 30 or 7 days print as a day count with a leading space: Number
                    // 604800 gives " 7" plus DayFormat; any other span goes through ToTimeString.
                    if (global::System.Math.Abs(ts.TotalDays - 30) < double.Epsilon)
                        return " 30" + ScriptLocalization.DayFormat;
                    if (global::System.Math.Abs(ts.TotalDays - 7) < double.Epsilon)
                        return " 7" + ScriptLocalization.DayFormat;
                    return ts.ToTimeString(longLocalization);
                case 'p':
                    return @this.Number.ToPersentString();
                default:
                    // Unlisted suffixes show NumberText as is.
                    return @this.NumberText;
            }
        }

        /// <summary>
        /// Splits a string such as "15m" into number and unit letter and swaps the letter for the
        /// localized unit, giving "15" plus MinuteFormat. Strings shorter than two characters,
        /// strings ending in a non-letter such as "120", and strings ending in a letter other than
        /// s, m, h or d come back unchanged.
        /// </summary>
        private static string LocilizeBoosterTimeStr(string timeStr)
        {
            if (timeStr.Length < 2)
                return timeStr;
            var numberStr = timeStr.Substring(0, timeStr.Length - 1);
            var suffix = timeStr[timeStr.Length - 1];

            if (!char.IsLetter(suffix))
                return timeStr;
            
            switch (suffix)
            {
                case 's':
                    return numberStr + ScriptLocalization.SecondFormat;
                case 'm':
                    return numberStr + ScriptLocalization.MinuteFormat;
                case 'h':
                    return numberStr + ScriptLocalization.HourFormat;
                case 'd':
                    return numberStr + ScriptLocalization.DayFormat;
                default:
                    return timeStr;
            }
        }
        
        public static string GetLocalizedDescription(this ItemId @this)
        {
            if (@this.Kind == ItemKind.Booster)
            {
                var boosterDescription = Game.Data.GetBooster(@this.CroppedId);
                return boosterDescription.GetLocalizedDescription();
            }

            // There is no lowercase key fallback here, unlike GetLocalizedName.
            string localizedDescription = ScriptLocalization.Get(@this.CroppedId + "_Desc");

            if (localizedDescription != null && localizedDescription.Contains("{0}"))
                localizedDescription = string.Format(localizedDescription, @this.GetLocalizedNumber());

            return localizedDescription;
        }

        /// <summary>
        /// BoosterManufactury is not a resource card here, though ToCategory files it under
        /// Resources.
        /// </summary>
        public static bool IsResourceCard(this ItemId @this)
        {
            return @this.Kind == ItemKind.BoosterConstruction
                   || @this.Kind == ItemKind.BoosterAgriculture
                   || @this.Kind == ItemKind.BoosterTraining
                   || @this.Kind == ItemKind.BoosterExcavation
                   || @this.Kind == ItemKind.BoosterRunicCarving;
        }

        /// <summary>
        /// Every kind except these four can be applied from the shop.
        /// </summary>
        public static bool CanApplyFromShop(this ItemId @this)
        {
            return
                @this.Kind != ItemKind.CardTimeBoost &&
                @this.Kind != ItemKind.BoosterGiftBags &&
                @this.Kind != ItemKind.HeroEquipmentChest &&
                @this.Kind != ItemKind.EquipmentChest;
        }
    }
    
    public static class ItemKingEx
    {
        /// <summary>
        /// Only the six unit kinds map; anything else gives UnknownType.
        /// </summary>
        public static CombatUnitKind ToCombatUnitKind(this ItemKind itemKind)
        {
            switch (itemKind)
            {
                case ItemKind.Pawn:
                    return CombatUnitKind.Pawn;
                case ItemKind.ChampionNoble:
                    return CombatUnitKind.ChampionNoble;
                case ItemKind.ChampionVeteran:
                    return CombatUnitKind.ChampionVeteran;
                case ItemKind.ChampionMilitia:
                    return CombatUnitKind.ChampionMilitia;
                case ItemKind.ChampionLegionary:
                    return CombatUnitKind.ChampionLegionary;
                case ItemKind.ChampionExperienced:
                    return CombatUnitKind.ChampionExperienced;
                default:
                    return CombatUnitKind.UnknownType;
            }
        }

        /// <summary>
        /// GoldGong maps to its own resource type; non-resource kinds give UnknownResource.
        /// </summary>
        public static ResourceType ToResourceType(this ItemKind itemKind)
        {
            switch (itemKind)
            {
                case ItemKind.Food:
                    return ResourceType.Food;
                case ItemKind.Iron:
                    return ResourceType.Iron;
                case ItemKind.Gold:
                    return ResourceType.Gold;
                case ItemKind.Wood:
                    return ResourceType.Wood;
                case ItemKind.Stone:
                    return ResourceType.Stone;
                case ItemKind.GoldGong:
                    return ResourceType.GoldGong;
                default:
                    return ResourceType.UnknownResource;
            }
        }

        /// <summary>
        /// True for the same six kinds that ToResourceType maps, GoldGong included, unlike
        /// InventoryItem.IsResource.
        /// </summary>
        public static bool IsResource(this ItemKind itemKind)
        {
            switch (itemKind)
            {
                case ItemKind.Food:
                    return true;
                case ItemKind.Iron:
                    return true;
                case ItemKind.Gold:
                    return true;
                case ItemKind.Wood:
                    return true;
                case ItemKind.Stone:
                    return true;
                case ItemKind.GoldGong:
                    return true;
                default:
                    return false;
            }
        }
    }
}
