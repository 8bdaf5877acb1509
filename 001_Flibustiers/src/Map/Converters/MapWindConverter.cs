/*
 * Maps world space to a grid of 20 by 30 tiles shifted by -100 on x and +100 on z, lists viewport
 * tiles set in a BitArea and tests a tile against a viewport.
 */
using System.Collections.Generic;
using Map.Objects;
using Map.View;
using UnityEngine;
using Utils;

namespace Map.Converters
{
    public class MapWindConverter : AbstractWorldToPointConverter
    {
        public const int ItemWidth = 20;
        public const int ItemHeight = 30;

        public readonly int MapXCount = 7;
        public readonly int MapYCount = 22;

        public readonly int MapXCellSize = 100;
        public readonly int MapYCellSize = 100;

        public int XCount
        {
            // Computed in float so a tile size that does not divide 100 still counts: 100/30 * 22
            // is about 73.3, giving 73 rows where integer division would give 66; columns come to
            // 35.
            get { return (int) ((float) MapXCellSize / Width * MapXCount); }
        }

        public int YCount
        {
            get { return (int) ((float) MapYCellSize / Height * MapYCount); }
        }

        public readonly int Width = 20;
        public readonly int Height = 30;

        public List<Point> GetRegions(BitArea area, RegionF viewport, List<Point> result = null)
        {
            if (result == null)
                result = new List<Point>();

            Point start = ToMap(new Vector3(viewport.x, 0, viewport.y));
            Point end = ToMap(new Vector3(viewport.Right, 0, viewport.y - viewport.height));

            for (int x = start.x; x <= end.x; x++)
            {
                for (int y = start.y; y <= end.y; y++)
                {
                    if (area[x, y])
                        result.Add(new Point(x, y));
                }
            }

            return result;
        }

        public bool InViewport(RegionF viewport, Point point)
        {
            // Flips the viewport's y so it matches the region's y taken from -pos.z.
            viewport.y = -viewport.y;
            
            var pos = ToWorld(point);
            RegionF region = new RegionF() { x = pos.x, y = -pos.z, width = Width, height = Height };
            return viewport.IsIntersect(region);
        }

        public Point ToMap(Vector3 position)
        {
            // Truncating division: (30,0,-50) gives 130/20 = 6 and 150/30 = 5.
            return new Point((int) (position.x + MapXCellSize) / Width,
                (int) -(position.z - MapYCellSize) / Height);
        }

        public Vector3 ToWorld(Point point)
        {
            // Tile (6,5) starts at (20,0,-50); the tile covers 20 units of x and 30 of z from
            // there.
            return new Vector3(point.x * Width - MapXCellSize, 0, -point.y * Height + MapYCellSize);
        }

        public override Point WorldToPoint(Vector3 world)
        {
            return ToMap(world);
        }
    }
}
