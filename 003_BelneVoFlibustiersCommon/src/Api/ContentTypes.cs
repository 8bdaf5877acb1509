/*
 * Names for the plain int values a cell object's ObjectType carries, as the client's capture
 * panels tell cells apart.
 */
namespace BelneVo.Flibustiers.Common.Api
{
    public static class ContentTypes
    {
        /// <summary>
        /// A player's city (village), a monster, and a resource cell a march may occupy.
        /// </summary>
        public static class MapCellType
        {
            public const int VillageCity = (int)KingdomCellObjectType.UserCity;
            public const int MonsterCell = (int)KingdomCellObjectType.Monster;
            public const int MarchCell = (int)KingdomCellObjectType.ResourceGenerator;
        }
    }
}
