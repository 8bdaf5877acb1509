/*
 * Describes a mutable integer rectangle. x and y are its origin corner, and width and height
 * extend toward Right and Bottom, which are exclusive ends; MaxX and MaxY give the last covered
 * cell. Union and Intersect return new values, while UnionWith and SetTo change the struct in
 * place, so calling them on a copy leaves the original unchanged.
 */
using System;

namespace Map.Objects
{
    public struct Region
    {
        public int x;
        public int y;
        public int width;
        public int height;
        
        public Region(int x, int y, int width, int height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public int Right { get { return x + width; } }
        public int Bottom { get { return y + height; } }

        /// <summary>
        /// With x = 3 and width = 4, Right is 7 and MaxX is 6. A width of 0 gives MaxX = x.
        /// </summary>
        public int MaxX { get { return x + (width == 0 ? 0 : width - 1); } }
        public int MaxY { get { return y + (height == 0 ? 0 : height - 1); } }

        /// <summary>
        /// Edges lie on the exclusive bounds; for example, RightEdge runs along x = Right.
        /// </summary>
        public Edge LeftEdge      { get { return new Edge { From = new Point(x, y),     To = new Point(x, Bottom)}; } }
        public Edge RightEdge     { get { return new Edge { From = new Point(Right,  y),To = new Point(Right, Bottom) }; } }
        public Edge TopEdge       { get { return new Edge { From = new Point(x, y),     To = new Point(Right, y) }; } }
        public Edge BottomEdge    { get { return new Edge { From = new Point(x, Bottom),To = new Point(Right, Bottom) }; } }

        /// <summary>
        /// Only the all-zero value counts as empty, which is what Intersect returns when there is
        /// no overlap. A zero-size region at (5,5) is not empty.
        /// </summary>
        public bool IsEmpty { get { return x == 0 && y == 0 && width == 0 && height == 0;}}

        public bool Contains(Region region)
        {
            // Inclusive bounds, so a region contains an identical copy of itself.
            return region.x >= x && region.Right <= Right && region.y >= y && region.Bottom <= Bottom;
        }

        public bool IsIntersect(Region region)
        {
            // Uses strict comparisons, so rectangles that only touch, such as one ending at x = 4
            // and one starting at 4, do not intersect.
            return 
                region.x < x + width 
                && x < region.x + region.width 
                && region.y < y + height 
                && y < region.y + region.height;
        }

        public void UnionWith(Region region)
        {
            // Builds the bounding box of both. For (0,0,2,2) united with (3,1,2,2) the result is
            // (0,0,5,3), which includes the gap between them.
            var minX = Math.Min(x, region.x);
            var maxX = Math.Max(x + width, region.x + region.width);
            var minY = Math.Min(y, region.y);
            var maxY = Math.Max(y + height, region.y + region.height);

            x = minX;
            width = maxX - minX;
            y = minY;
            height = maxY - minY;
        }

        /// <summary>
        /// Same result as the static Intersect with this region as the first argument.
        /// </summary>
        public Region IntersectWidth(Region region)
        {
            return Intersect(this, region);
        }

        public static Region Union(Region a, Region b)
        {
            var minX = Math.Min(a.x, b.x);
            var maxX = Math.Max(a.x + a.width, b.x + b.width);
            var minY = Math.Min(a.y, b.y);
            var maxY = Math.Max(a.y + a.height, b.y + b.height);

            return new Region
            {
                x = minX,
                width = maxX - minX,
                y = minY,
                height = maxY - minY
            };
        }

        public static Region Intersect(Region a, Region b)
        {
            var minX = Math.Max(a.x, b.x); 
            var maxX = Math.Min(a.x + a.width, b.x + b.width);
            var minY = Math.Max(a.y, b.y);
            var maxY = Math.Min(a.y + a.height, b.y + b.height);

            // The >= test means rectangles that only touch give a zero-width or zero-height region
            // rather than default. For (0,0,4,4) and (2,1,4,4) the result is x 2..4 and y 1..4,
            // that is (2,1,2,3).
            if (maxX >= minX && maxY >= minY)
            {
                return new Region
                {
                    x = minX,
                    width = maxX - minX,
                    y = minY,
                    height = maxY - minY
                };
            }

            // Disjoint inputs give the all-zero region, which IsEmpty reports as empty.
            return default(Region);
        }

        public string ToJson()
        {
            // The doubled braces produce literal braces in the interpolated string.
            return $"{{x:{x}, y:{y}, width:{width}, height:{height}}}";
        }
        
        public void SetTo(int x, int y, int width, int height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }
}
