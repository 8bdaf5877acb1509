/*
 * Maps world space to an unshifted grid of 20 by 30 tiles, with rows growing toward negative z,
 * and lists every tile a viewport touches without any area filter.
 */
using System.Collections.Generic;
using Map.Objects;
using Map.View;
using UnityEngine;
using Utils;

namespace Map.Converters
{
    public class MapSkyConverter : AbstractWorldToPointConverter
    {
        public readonly int Width = 20;
        public readonly int Height = 30;

        public List<Point> GetRegions(RegionF viewport, List<Point> result = null)
        {
            if (result == null)
                result = new List<Point>();

            Point start = ToMap(new Vector3(viewport.x, 0, viewport.y));
            // Both corners are included, so a viewport from x 0 to 40 yields columns 0, 1 and 2.
            Point end = ToMap(new Vector3(viewport.Right, 0, viewport.y - viewport.height));

            for (int x = start.x; x <= end.x; x++)
            {
                for (int y = start.y; y <= end.y; y++)
                {
                    result.Add(new Point(x, y));
                }
            }

            return result;
        }

        public bool InViewport(RegionF viewport, Point point)
        {
            viewport.y = -viewport.y;

            var pos = ToWorld(point);
            // The viewport's y is negated to match the region built from -pos.z, so both are
            // compared in the same orientation.
            RegionF region = new RegionF() { x = pos.x, y = -pos.z, width = Width, height = Height };
            return viewport.IsIntersect(region);
        }

        public Point ToMap(Vector3 position)
        {
            // Rounds down, so each tile covers only its own range, including on either side of the
            // origin.
            return new Point(Mathf.FloorToInt(position.x / Width),
                Mathf.FloorToInt(-(position.z / Height)));
        }

        public Vector3 ToWorld(Point point)
        {
            // Tile (-1,-1) starts at (-20,0,30), matching ToMap of (-5,0,10).
            return new Vector3(point.x * Width, 0, -point.y * Height);
        }

        public override Point WorldToPoint(Vector3 world)
        {
            return ToMap(world);
        }
    }
}
