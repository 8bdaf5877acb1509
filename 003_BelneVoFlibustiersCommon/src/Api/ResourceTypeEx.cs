/*
 * The inventory item that holds a resource type.
 */
namespace BelneVo.Flibustiers.Common.Api
{
    public static class ResourceTypeEx
    {
        /// <summary>
        /// Maps each of the six resource types to its item id; any other value falls through to the
        /// Unknown item rather than throwing.
        /// </summary>
        public static string ToItemId(this ResourceType resourceType)
        {
            switch (resourceType)
            {
                case ResourceType.Food:
                    return ItemIds.Food.Str;
                case ResourceType.Stone:
                    return ItemIds.Stone.Str;
                case ResourceType.Iron:
                    return ItemIds.Iron.Str;
                case ResourceType.Wood:
                    return ItemIds.Wood.Str;
                case ResourceType.Silver:
                    return ItemIds.Silver.Str;
                case ResourceType.Gold:
                    return ItemIds.Gold.Str;
            }
            // Any type not listed above, such as a value cast from an undefined number, ends here.
            return ItemIds.Unknown.Str;
        }
    }
}
