/*
 * Maps world space onto two nested grids, each shifted by one of its own cells: items of 100 by
 * 100 units and, inside each, 10 by 10 detailed points of 10 units. GetRegions walks the detailed
 * points covering a viewport and keeps those whose parent item is set in a BitArea. InViewport
 * tests a single detailed point against a viewport. Converting down to detailed points and back up
 * to items agrees with converting straight to items, because both grids carry matching offsets.
 */
using System.Collections.Generic;
using Map.Objects;
using Map.View;
using UnityEngine;
using Utils;

namespace Map.Converters
{
    public class MapRayConverter : AbstractWorldToPointConverter
    {
        public const int ItemSections = 10;
        
        public const int ItemWidth = 100;
        public const int ItemHeight = 100;

        public readonly int MapXCount = 7;
        public readonly int MapYCount = 22;
        public readonly int MapXCellSize = 100;
        public readonly int MapYCellSize = 100;

        public int XCount
        {
            // With the defaults both ratios are 1, giving 7 columns and 22 rows; integer division
            // drops any remainder.
            get { return (MapXCellSize / Width) * MapXCount; }
        }

        public int YCount
        {
            get { return (MapYCellSize / Height) * MapYCount; }
        }

        public readonly int Width = 100;
        public readonly int Height = 100;
        public readonly int ViewWidth = 10;
        public readonly int ViewHeight = 10;

        public MapRayConverter()
        {
        }

        public List<Point> GetRegions(BitArea area, RegionF viewport, List<Point> result = null)
        {
            if (result == null)
                result = new List<Point>();

            Point start = ToDetalizedPoint(new Vector3(viewport.x, 0, viewport.y));
            // The viewport's y is used as its top in world z and y minus height as its bottom;
            // both end points are included.
            Point end = ToDetalizedPoint(new Vector3(viewport.Right, 0, viewport.y - viewport.height));

            for (int x = start.x; x <= end.x; x++)
            {
                for (int y = start.y; y <= end.y; y++)
                {
                    // Each detailed point is checked against the bit area of its parent item,
                    // found by dividing by ItemSections and rounding up.
                    if (area[(x + ItemSections - 1) / ItemSections, (y + ItemSections - 1) / ItemSections])
                        result.Add(new Point(x, y));
                }
            }

            return result;
        }

        public bool InViewport(RegionF viewport, Point detalizedPoint)
        {
            viewport.y = -viewport.y;
            
            var pos = ToWorldFromDetalizedPoint(detalizedPoint);
            RegionF region = new RegionF() { x = pos.x, y = -pos.z, width = ViewWidth, height = ViewHeight };
            return viewport.IsIntersect(region);
        }

        public Point ToDetalizedPoint(Vector3 position)
        {
            return ToMap(position, ViewWidth, ViewHeight, MapXCellSize / ItemSections, MapYCellSize / ItemSections);
        }
        
        public Point FromDetalizedPoint(Point detalizedPoint)
        {
            // Rounds up by ItemSections: detailed point (26,16), which ToDetalizedPoint gives for
            // world (250,0,-150), becomes item (3,2), the same item ToMap gives for that position.
            return new Point((detalizedPoint.x + ItemSections - 1) / ItemSections,
                (detalizedPoint.y + ItemSections - 1) / ItemSections);
        }
        
        public Vector3 ToWorldFromDetalizedPoint(Point detalizedPoint)
        {
            return ToWorld(detalizedPoint, ViewWidth, ViewHeight, MapXCellSize / ItemSections, MapYCellSize / ItemSections);
        }
        
        
        public Point ToMap(Vector3 position)
        {
            return ToMap(position, ItemWidth, ItemHeight, MapXCellSize, MapYCellSize);
        }

        public Vector3 ToWorld(Point point)
        {
            return ToWorld(point, ItemWidth, ItemHeight, MapXCellSize, MapYCellSize);
        }
        
        private Vector3 ToWorld(Point point, int itemWidth, int itemHeight, int xCellSize, int yCellSize)
        {
            // Gives the item's corner: item (3,2) is at (200,0,-100).
            return new Vector3(point.x * itemWidth - xCellSize,0, -point.y * itemHeight + yCellSize);
        }
        
        private Point ToMap(Vector3 position, int itemWidth, int itemHeight, int xCellSize, int yCellSize)
        {
            // The cast applies before the integer division, which truncates toward zero:
            // (250,0,-150) becomes 350/100 = 3 and 250/100 = 2.
            return new Point((int) (position.x + xCellSize) / itemWidth,
                (int) -(position.z - yCellSize) / itemHeight);
        }
        
        public override Point WorldToPoint(Vector3 world)
        {
            // Uses no offset, unlike ToMap, so (250,0,-150) gives (2,1) rather than (3,2).
            return ToMap(world, ItemWidth, ItemHeight, 0, 0);
        }
    }
}
