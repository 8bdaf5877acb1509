using System;
using System.Collections.Generic;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.GD;

namespace BelneVo.Flibustiers.Common.ResourceSystem
{
    /// <summary>
    /// Finds which alliance hall taxes a kingdom cell: each hall rules a zone of AllianceHallZoneWidth by
    /// AllianceHallZoneHeight cells centred on the hall.
    /// </summary>
    public static class AllianceHallTaxHelper
    {
        /// <summary>The first hall whose zone covers the location, or null when none does.</summary>
        public static AllianceHallEssentialInfo GetTerritoryHall(IEnumerable<AllianceHallEssentialInfo> halls, KingdomLocation location, GameDataStorage data)
        {
            var consts = data.GetGameConsts();
            foreach (var hall in halls)
            {
                var center = hall?.Info?.Location;
                if (center == null)
                {
                    continue;
                }
                if (Math.Abs(location.X - center.X) <= consts.AllianceHallZoneWidth / 2
                    && Math.Abs(location.Y - center.Y) <= consts.AllianceHallZoneHeight / 2)
                {
                    return hall;
                }
            }
            return null;
        }
    }
}
