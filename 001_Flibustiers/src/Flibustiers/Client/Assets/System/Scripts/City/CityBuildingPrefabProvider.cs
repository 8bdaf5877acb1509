/*
 * Builds resource paths for the building prefabs and for the hammer and upgrade effects, grouping
 * building levels into five visual buckets.
 */
using BelneVo.Flibustiers.Common.Api;

namespace Flibustiers.Client.Assets.System.Scripts.City
{
    public class CityBuildingPrefabProvider
    {
        /// <summary>
        /// Maps a level to the prefab for its range: 0–2 gives 1, 3–5 gives 5, 6–12 gives 10, 13–18
        /// gives 15, and 19 or more gives 20. Negative levels pass through unchanged. For example,
        /// level 7 yields Buildings/{type}/{type}_10.
        /// </summary>
        public string GetBuildingPath(BuildingType buildingType, int level)
        {
            if (level >= 0 && level < 3)
            {
                level = 1;
            }
            else if (level >= 3 && level < 6)
            {
                level = 5;
            }
            else if (level >= 6 && level < 13)
            {
                level = 10;
            }
            else if (level >= 13 && level < 19)
            {
                level = 15;
            }
            else if (level >= 19)
            {
                level = 20;
            }

            return $"Buildings/{buildingType}/{buildingType}_{level}";
        }

        public string GetBuildingBuildAnimationPath()
        {
            return $"Buildings/Hammer";
        }
        public string GetBuildingUpgradeAnimationPath()
        {
            return $"Buildings/BuildingUpgraded";
        }
    }
}
