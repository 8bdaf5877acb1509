/*
 * Map bounds for locations: a point is clipped into 0..KingdomMapWidth and 0..KingdomMapHeight,
 * the far edge included, so a clipped far corner still ends one past the last cell.
 */
using System;
using BelneVo.Flibustiers.Common.GD;

namespace BelneVo.Flibustiers.Common.Api
{
    public static class KingdomLocationEx
    {
        public static void ClipLocation(int x, int y, out int clippedX, out int clippedY)
        {
            clippedX = Math.Max(0, Math.Min(x, GDConsts.KingdomMapWidth));
            clippedY = Math.Max(0, Math.Min(y, GDConsts.KingdomMapHeight));
        }
    }
}
