/*
 * Maps world space to a grid of 10 by 10 tiles shifted by -100 on x and +100 on z, lists the tiles
 * a viewport covers that are set in a BitArea, and tests a tile against a viewport.
 */
using System.Collections.Generic;
using Map.Objects;
using Map.View;
using UnityEngine;
using Utils;

namespace Map.Converters
{
    public class MapSnowConverter : AbstractWorldToPointConverter
    {
        public const int ItemWidth = 10;
        public const int ItemHeight = 10;
        
        public readonly int MapXCount = 7;
        public readonly int MapYCount = 22;
        public readonly int MapXCellSize = 100;
        public readonly int MapYCellSize = 100;
        
        public int XCount
        {
            // Each 100-unit map cell holds 10 tiles per side, so the defaults give 70 columns and
            // 220 rows.
            get { return (MapXCellSize / Width) * MapXCount; }
        }

        public int YCount
        {
            get { return (MapYCellSize / Height) * MapYCount; }
        }
        
        public readonly int Width = 10;
        public readonly int Height = 10;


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
                    // Tile indices go straight into the BitArea, with no scaling to a coarser
                    // grid.
                    if (area[x, y])
                        result.Add(new Point(x, y));
                }
            }

            return result;
        }

        public bool InViewport(RegionF viewport, Point point)
        {
            viewport.y = -viewport.y;

            var pos = ToWorld(point);
            RegionF region = new RegionF() { x = pos.x, y = -pos.z, width = Width, height = Height };
            return viewport.IsIntersect(region);
        }

        public Point ToMap(Vector3 position)
        {
            return ToMap(position, MapXCellSize, MapYCellSize);
        }

        public Vector3 ToWorld(Point point)
        {
            // Tile (12,13) starts at (20,0,-30).
            return new Vector3(point.x * Width - MapXCellSize,0, -point.y * Height + MapYCellSize);
        }
        
        private Point ToMap(Vector3 position, float xOffset, float yOffset)
        {
            // Integer division truncates toward zero, so (25,0,-35) gives 125/10 = 12 and 135/10 =
            // 13, and tile 0 spans both sides of the shifted origin.
            return new Point((int) (position.x + xOffset) / Width,
                (int) -(position.z - yOffset) / Height);
        }
        
        public override Point WorldToPoint(Vector3 world)
        {
            // Passes zero offsets, so (25,0,-35) gives (2,3) here but (12,13) from ToMap.
            return ToMap(world, 0, 0);
        }
    }
}
