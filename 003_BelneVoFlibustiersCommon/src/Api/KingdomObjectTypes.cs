/*
 * The cell object kinds the map packing checks, as the plain ints the cell messages carry.
 */
namespace BelneVo.Flibustiers.Common.Api
{
    public static class KingdomObjectTypes
    {
        public const int Empty = (int)KingdomCellObjectType.EmptyKingdomCell;
        public const int City = (int)KingdomCellObjectType.UserCity;
        public const int AllianceHall = (int)KingdomCellObjectType.AllianceHall;
    }
}
