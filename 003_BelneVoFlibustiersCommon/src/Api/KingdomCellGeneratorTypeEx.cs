/*
 * Maps map-cell generator types to resource spot kinds and lists every generator type except EmptyGenerator.
 * Any generator type without its own case, including EmptyGenerator, maps to InvalidSpot.
 */
using System;
using System.Linq;

namespace BelneVo.Flibustiers.Common.Api
{
    public static class KingdomCellGeneratorTypeEx
    {
        public static ResourceSpotKind ToSpotKind(this KingdomCellGeneratorType generatorKind)
        {
            switch (generatorKind)
            {
                case KingdomCellGeneratorType.FoodGenerator:
                    return ResourceSpotKind.FoodSpot;
                case KingdomCellGeneratorType.GoldGenerator:
                    return ResourceSpotKind.GoldSpot;
                case KingdomCellGeneratorType.IronGenerator:
                    return ResourceSpotKind.IronSpot;
                case KingdomCellGeneratorType.SilverGenerator:
                    return ResourceSpotKind.SilverSpot;
                case KingdomCellGeneratorType.StoneGenerator:
                    return ResourceSpotKind.StoneSpot;
                case KingdomCellGeneratorType.WoodGenerator:
                    return ResourceSpotKind.WoodSpot;
                default:
                    return ResourceSpotKind.InvalidSpot;
            }
        }

        /// <summary>
        /// Builds the array by reflection over the enum on every read, so each caller gets its own
        /// copy, in the order Enum.GetValues returns.
        /// </summary>
        public static KingdomCellGeneratorType[] TrueGeneratorTypes
        {
            get
            {
                return Enum.GetValues(typeof(KingdomCellGeneratorType)).Cast<KingdomCellGeneratorType>().Where(x => x != KingdomCellGeneratorType.EmptyGenerator).ToArray();
            }
        }
    }
}
