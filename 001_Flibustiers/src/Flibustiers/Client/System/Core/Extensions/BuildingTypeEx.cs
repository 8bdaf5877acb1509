using Flibustiers.Client.System.Scripts;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;

namespace Flibustiers.Client.System.Core.Extensions
{
    public static class BuildingTypeEx
    {
        /// <summary>
        /// The building's picture at its first level.
        /// </summary>
        public static AsyncSprite GetBuildingSprite(this BuildingType type)
        {
            return IconPreloader.LoadIcon(type);
        }
    }
}
