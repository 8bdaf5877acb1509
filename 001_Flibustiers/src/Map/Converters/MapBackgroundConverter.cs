/*
 * Maps between world space and a 1-based grid of 100-unit background tiles whose rows run toward
 * negative z, and tests tiles against a viewport.
 */
using System;
using Map.Objects;
using Map.View;
using UnityEngine;
using Utils;

namespace Map.Converters
{
    public class MapBackgroundConverter : AbstractWorldToPointConverter
    {
        private const int Size = 100;

        public Vector3 ToWorld(Point point)
        {
          // Returns the tile's corner: (1,1) gives (0,0,0) and (2,3) gives (100,0,-200).
          return new Vector3((point.x - 1) * Size, 0, (point.y - 1) * -Size);
        }

        public int CountFromWorldLine(float from, float to)
        {
            float length = Math.Abs(to - from);
            return Math2.CeilToInt(length / Size);
        }
        
        public Point ToMap(Vector3 position)
        {
            // Integer casts truncate, so (150,0,-250) gives (1,2) and then tile (2,3); a small
            // negative x also lands in column 1.
            int x = (int)(position.x / Size);
            int y = (int)( -position.z / Size);
            return new Point(x + 1, y + 1);
        }

        public bool InViewport(Point point, WorldViewport viewport)
        {
            var pos = ToWorld(point);
            RegionF region = new RegionF(pos.x, -pos.z, Size, Size);
            RegionF view = viewport.Region;
            
            view.y = -view.y;
            return view.IsIntersect(region, true);
        }

        public override Point WorldToPoint(Vector3 world)
        {
            return ToMap(world);
        }
    }
}
