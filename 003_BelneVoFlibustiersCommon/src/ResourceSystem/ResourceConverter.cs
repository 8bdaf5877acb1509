/*
 * Maps between the resource-related enums: kingdom generator types, resource types, item kinds,
 * item ids, building types and resource spot kinds. The generator and resource conversions are
 * inverse extension methods that throw on unlisted values. The raw-int and item-kind lookups
 * instead throw, report false, or fall back to an unknown or invalid value.
 */
using System;
using BelneVo.Flibustiers.Common.Api;

namespace BelneVo.Flibustiers.Common.ResourceSystem
{
    public static class ResourceConverter
    {
        /// <summary>
        /// EmptyGenerator maps to UnknownResource instead of throwing. ToGeneratorType maps it
        /// back, so the two round-trip over every listed value.
        /// </summary>
        public static ResourceType ToGeneratedResourceType(this KingdomCellGeneratorType generatorType)
        {
            switch (generatorType)
            {
                case KingdomCellGeneratorType.FoodGenerator:
                    return ResourceType.Food;
                case KingdomCellGeneratorType.GoldGenerator:
                    return ResourceType.Gold;
                case KingdomCellGeneratorType.IronGenerator:
                    return ResourceType.Iron;
                case KingdomCellGeneratorType.SilverGenerator:
                    return ResourceType.Silver;
                case KingdomCellGeneratorType.StoneGenerator:
                    return ResourceType.Stone;
                case KingdomCellGeneratorType.WoodGenerator:
                    return ResourceType.Wood;
                case KingdomCellGeneratorType.EmptyGenerator:
                    return ResourceType.UnknownResource;
                default: throw new ArgumentException("Cell generator type wasn't recognized by system!");
            }
        }

        /// <summary>
        /// Takes the generator kind as a raw int: 1 Food, 2 Wood, 3 Iron, 4 Stone, 5 Silver, 6 Gold
        /// and 0 Unknown. Anything else throws, with the current stack trace in the message.
        /// </summary>
        public static ItemKind GetResourceKindFromGeneratorType(int kcg)
        {
            switch (kcg)
            {
                case (int)KingdomCellGeneratorType.EmptyGenerator:
                    return ItemKind.Unknown;
                case (int)KingdomCellGeneratorType.FoodGenerator:
                    return ItemKind.Food;
                case (int)KingdomCellGeneratorType.StoneGenerator:
                    return ItemKind.Stone;
                case (int)KingdomCellGeneratorType.IronGenerator:
                    return ItemKind.Iron;
                case (int)KingdomCellGeneratorType.WoodGenerator:
                    return ItemKind.Wood;
                case (int)KingdomCellGeneratorType.SilverGenerator:
                    return ItemKind.Silver;
                case (int)KingdomCellGeneratorType.GoldGenerator:
                    return ItemKind.Gold;
                default:
                    throw new ArgumentException($@"Unknown generator kind:{kcg} ST:{Environment.StackTrace}");
            }
        }

        /// <summary>
        /// Same int mapping as GetResourceKindFromGeneratorType, except that 0 is not accepted: it
        /// returns false with kind Unknown, just like an out-of-range value, and never throws.
        /// </summary>
        public static bool TryGetResourceKindFromGeneratorType(int kcg, out ItemKind kind)
        {
            switch (kcg)
            {
                case (int)KingdomCellGeneratorType.FoodGenerator:
                    kind = ItemKind.Food;
                    break;
                case (int)KingdomCellGeneratorType.StoneGenerator:
                    kind = ItemKind.Stone;
                    break;
                case (int)KingdomCellGeneratorType.IronGenerator:
                    kind = ItemKind.Iron;
                    break;
                case (int)KingdomCellGeneratorType.WoodGenerator:
                    kind = ItemKind.Wood;
                    break;
                case (int)KingdomCellGeneratorType.SilverGenerator:
                    kind = ItemKind.Silver;
                    break;
                case (int)KingdomCellGeneratorType.GoldGenerator:
                    kind = ItemKind.Gold;
                    break;
                default:
                    kind = ItemKind.Unknown;
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Inverse of ToGeneratedResourceType; UnknownResource goes to EmptyGenerator, and other
        /// unlisted values throw.
        /// </summary>
        public static KingdomCellGeneratorType ToGeneratorType(this ResourceType resourceType)
        {
            switch(resourceType)
            {
                case ResourceType.Food:
                    return KingdomCellGeneratorType.FoodGenerator;
                case ResourceType.Gold:
                    return KingdomCellGeneratorType.GoldGenerator;
                case ResourceType.Iron:
                    return KingdomCellGeneratorType.IronGenerator;
                case ResourceType.Silver:
                    return KingdomCellGeneratorType.SilverGenerator;
                case ResourceType.Stone:
                    return KingdomCellGeneratorType.StoneGenerator;
                case ResourceType.Wood:
                    return KingdomCellGeneratorType.WoodGenerator;
                case ResourceType.UnknownResource:
                    return KingdomCellGeneratorType.EmptyGenerator;
                default: throw new ArgumentException("Resource type wasn't recognized by system!");
            }
        }

        /// <summary>
        /// Only five buildings map to a resource item, and none maps to Gold. Every other type
        /// returns ItemIds.Unknown instead of throwing.
        /// </summary>
        public static ItemId ToItemIdFromBuildingType(this BuildingType buildingType)
        {
            switch (buildingType)
            {
                case BuildingType.Farm:
                    return ItemIds.Food;
                case BuildingType.Sawmill:
                    return ItemIds.Wood;
                case BuildingType.Mine:
                    return ItemIds.Iron;
                case BuildingType.Quarry:
                    return ItemIds.Stone;
                case BuildingType.Villa:
                    return ItemIds.Silver;
            }
            return ItemIds.Unknown;
        }

        /// <summary>
        /// Unknown and any unlisted kind give InvalidSpot rather than an exception.
        /// </summary>
        public static ResourceSpotKind ResourceSpotKindFromItemKind(ItemKind itemKind)
        {
            switch (itemKind)
            {
                case ItemKind.Food:
                    return ResourceSpotKind.FoodSpot;
                case ItemKind.Stone:
                    return ResourceSpotKind.StoneSpot;
                case ItemKind.Iron:
                    return ResourceSpotKind.IronSpot;
                case ItemKind.Wood:
                    return ResourceSpotKind.WoodSpot;
                case ItemKind.Silver:
                    return ResourceSpotKind.SilverSpot;
                case ItemKind.Gold:
                    return ResourceSpotKind.GoldSpot;
                default:
                    return ResourceSpotKind.InvalidSpot;
            }
        }
    }
}
