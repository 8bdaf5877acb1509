/*
 * Looks up a city's buildings by type, returning either only the constructed ones or those in
 * every state, and gives one effective level for each building type.
 */
using System.Collections.Generic;
using BelneVo.Flibustiers.Common.Api;

namespace BelneVo.Flibustiers.Common.ResourceSystem
{
    public interface ICityManager
    {
        List<BuildingWithLevel> GetConstructedBuildingsByType(BuildingType buildingType);
        List<BuildingWithLevel> GetAllStateBuildingsByType(BuildingType buildingType);
        int GetEffectiveLevelOfBuilding(BuildingType buildingType);
    }
}
