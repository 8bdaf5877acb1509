/*
 * Converts between world space and a hex grid whose odd columns sit half a cell lower, in double
 * precision. World points go through a rotated pair of coordinates and are then folded back into
 * column and row. Cells go back to world by fixed half-cell steps. Viewport conversions reuse the
 * point conversions on the corners, and path conversion pulls both ends of a segment toward each
 * other so lines stop short of cell centres.
 */
using System;
using System.Collections.Generic;
using Map.Objects;
using Map.Utils;
using Map.View;
using UnityEngine;

namespace Map.Converters
{
    public class MapConverter : AbstractWorldToPointConverter
    {
        private static readonly double Sqr = Math.Sqrt(2);
        
        private readonly float _scale;
        private static readonly double Offset = 0.33;

        public MapConverter(float mapCellSize)
        {
            _scale = mapCellSize;
        }

        public static Point GetPosition(Point position, Point offset)
        {
            Point result = position + offset;

            // Offsets are written for an even source column; from an odd column, a move onto an
            // even column needs one extra row, so (1,2) plus (1,0) gives (2,3).
            if (position.x % 2 != 0 && result.x % 2 == 0)
            {
                result.y++;
            }

            return result;
        }

        public static List<Point> GetPositions(Point position, Point[] offsets, List<Point> result = null, bool includeRoot = true)
        {
            if (result == null)
                result = new List<Point>(offsets.Length);

            bool hasRoot = false;
            
            foreach (Point offset in offsets)
            {
                if(offset.Equals(0,0))
                    hasRoot = true;
                  
                result.Add(GetPosition(position, offset));
            }

            // The root cell is appended last unless an offset of (0,0) already produced it; the
            // caller's list is appended to, not cleared.
            if (!hasRoot)
            {
                result.Add(position);
            }
            
            return result;
        }

        public float CellSize => _scale;

        public MapViewport WorldToMap(WorldViewport worldViewport)
        {
            MapViewport result = new MapViewport();
            Point topLeft = WorldToMap(worldViewport.TopLeft);
            Point topRight = WorldToMap(worldViewport.TopRight);
            Point bottomLeft = WorldToMap(worldViewport.BottomLeft);

            result.X = topLeft.x;
            result.Y = topLeft.y;
            result.Width = topRight.x - topLeft.x;
            result.Height = bottomLeft.y - topLeft.y;
            
            return result;
        }

        public Point WorldToMap(Vector3 world)
        {
            WorldToMap(world,  out Point point);
            return point;
        }

        public override Point WorldToPoint(Vector3 world)
        {
            return WorldToMap(world);
        }

        public Point WorldToMapDiagonal(Vector3 world)
        {
            float x = world.x / _scale;
            float y = -world.z / _scale;

            if (x < 0)
                x = -x;

            if (y < 0)
                y = -y;
            
            // Same rotation as WorldToMap, but on absolute values and without the shift or the
            // fold back into column and row.
            double t1 = x * Sqr * (x * Sqr);
            double t2 = y * Sqr * (y * Sqr);
            double r1 = y - Math.Sqrt(t1 - x * x);   
            double r2 = Math.Sqrt(t2 - y * y) + x;
            if (r1 < 0) r1 = -Math.Ceiling(r1 < 0 ? -r1 : r1);
            if (r2 < 0) r2 = -Math.Ceiling(r2 < 0 ? -r2 : r2);
            int rx = (int)r2;
            int ry = (int)r1;
            
            return new Point() {x = rx, y = ry};
        }

        public bool WorldToMap(DVector3 world, out Point result)
        {
            // The world point is shifted by 10000 on x and -10000 on z before dividing by the cell
            // size, and 10000 and 5000 come off the column and row at the end; false means either
            // came out negative.
            int offset = 10000;
            
            world.x += offset;
            world.z -= offset;

            double x = world.x / _scale;
            double y = -world.z / _scale;
            
            if(x < 0)
                x = 0;

            if(y < 0)
                y = 0;
            
            double t1 = x*Sqr*(x*Sqr);
            double t2 = y*Sqr*(y*Sqr);
            // Because t1 is 2x² and x is clamped to be non-negative, the square root equals x, so
            // r1 is y - x and r2 is x + y; a negative value becomes its floor, e.g. -0.3 turns
            // into -1, so both casts round down.
            double r1 = y-Math.Sqrt(t1-x*x);   
            double r2 = Math.Sqrt(t2-y*y)+x;            
            if(r1<0) r1 = -Math.Ceiling(r1<0?-r1:r1);
            if(r2<0) r2 = -Math.Ceiling(r2<0?-r2:r2);            
            int rx = (int)r2;
            int ry = (int)r1;

            result = new Point();
            result.x = rx - ry;
            // Column is the difference of the two rotated values; row adds half the column,
            // truncated, so column 5 adds 2.
            result.y = (int)(result.x / 2f) + ry;

            result.x -= offset;
            result.y -= offset / 2;

            return result.x >= 0 && result.y >= 0;
        }

        public DVector3 MapToWorld(Point cell)
        {
            double halfHex = _scale / 2;
            double x = cell.x * halfHex;
            // Columns are only half a cell apart; with cell size 2, cell (3,1) gives x 3 and z 1 +
            // 2 = 3, plus 1 for the odd column, returned as (3,0,-4).
            double z = halfHex + cell.y * (halfHex * 2);

            if (cell.x % 2 != 0)
                z += halfHex;

            return new DVector3(x, 0, -z);
        }

        public MapPathDirection MapToWorldPath(Point from, Point to, bool offset = true)
        {
            DVector3 vectorFrom = MapToWorld(from);
            DVector3 vectorTo = MapToWorld(to);

            if (offset)
            {
                double angleFromTo = Angle(vectorFrom, vectorTo);
                double angleToFrom = Angle(vectorTo, vectorFrom);
                
                // Each end moves 0.33 of a cell along the segment toward the other: cell size 3
                // from (0,0) to (3,0) yields ends at about 0.99 and 2.01. Equal ends give
                // Atan2(0,0) = 0, so both shift by the same amount along +x.
                DVector3 newFrom = PolarRad(_scale * Offset, angleFromTo);
                DVector3 newTo = PolarRad(_scale * Offset, angleToFrom);
                
                DVector3 resultFrom = vectorFrom + newFrom;
                DVector3 resultTo = vectorTo + newTo;

                return new MapPathDirection()
                {
                    From = resultFrom,
                    To = resultTo
                };
            }
          
            return new MapPathDirection()
            {
                From = vectorFrom,
                To = vectorTo,
            };
        }

        public static DVector3 PolarRad(double len, double angleRad)
        {
            return new DVector3() { x = len * Math.Cos(angleRad), z = len * Math.Sin(angleRad) };
        }

        public static double Angle(DVector3 from, DVector3 to)
        {
            return Math.Atan2(to.z - from.z, to.x - from.x);
        }

        public MapWorldViewport MapToWorld(MapViewport worldViewport)
        {
            MapWorldViewport result = new MapWorldViewport();
            Vector3 startCorner = MapToWorld(new Point(worldViewport.X, worldViewport.Y)).ToVector3();
            Vector3 endCorner = MapToWorld(new Point(worldViewport.X + worldViewport.Width, worldViewport.Y + worldViewport.Height)).ToVector3();

            result.X = startCorner.x;
            result.Y = -startCorner.z;
            result.Width = endCorner.x - startCorner.x;
            result.Height = -endCorner.z - -startCorner.z;
            
            return result;
        }
    }
}
