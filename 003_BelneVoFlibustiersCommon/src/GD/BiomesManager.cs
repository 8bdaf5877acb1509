/*
 * Finds every zone whose rectangle contains a map point by checking all biome descriptors in their
 * stored order. Zones may overlap, so a point can yield several zone ids, and a point in no zone
 * yields an empty list.
 */
using System.Collections.Generic;
using BelneVo.Flibustiers.Common.Api;

namespace BelneVo.Flibustiers.Common.GD
{
  public class BiomesManager
  {
    readonly List<BiomeDescriptor> _biomeDescriptors;

    public BiomesManager(List<BiomeDescriptor> biomeDescriptors)
    {
      _biomeDescriptors = biomeDescriptors;
    }

    public List<int> GetBiomesOfLocation(int x, int y)
    {
      var zoneIds = new List<int>();
      foreach (BiomeDescriptor biomeDescriptor in _biomeDescriptors)
      {
        if (IsLocationInsideBiome(x, y, biomeDescriptor))
        {
          zoneIds.Add((int)biomeDescriptor.ZoneId);
        }
      }
      return zoneIds;
    }

    private bool IsLocationInsideBiome(int x, int y, BiomeDescriptor descriptor)
    {
      int lx = descriptor.TopLeftPointX;
      int rx = descriptor.BottomRightPointX;
      int ty = descriptor.TopLeftPointY;
      int by = descriptor.BottomRightPointY;
      // Bounds are inclusive on every side, and the top y must not exceed the bottom y. Example: a
      // zone from (0,0) to (10,10) contains (10,10) but not (11,5).
      return x >= lx && x <= rx && y >= ty && y <= by;
    }
  }
}
