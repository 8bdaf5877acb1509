using System;

namespace Map.Objects
{
    /// <summary>
    /// Float version of Region: an origin plus width and height, with exclusive Right and Bottom,
    /// containment, optional edge-inclusive intersection, union and intersection. Set and UnionWith
    /// change the struct in place.
    /// </summary>
    public struct RegionF
    {
        public float x;
        public float y;
        public float width;
        public float height;
        
        public RegionF(float newX, float newY, float newWidth, float newHeight)
        {
            x = newX;
            y = newY;
            width = newWidth;
            height = newHeight;
        }

        public float Right { get { return x + width; }}
        public float Bottom { get { return y + height; }}

        /// <summary>
        /// Uses exact float comparison with zero, so a tiny non-zero value makes the region
        /// non-empty.
        /// </summary>
        public bool IsEmpty { get { return x == 0 && y == 0 && width == 0 && height == 0; }}

        public bool Contains(RegionF region)
        {
            // Inclusive bounds: a region whose edges coincide with this one's is contained.
            return region.x >= x && region.Right <= Right && region.y >= y && region.Bottom <= Bottom;
        }

        public bool IsIntersect(RegionF region, bool includeEdge = false)
        {
            // With includeEdge, rectangles that only touch count as intersecting. (0,0,1,1) and
            // (1,0,1,1) intersect only in this branch.
            if (includeEdge)
            {
                return 
                    region.x <= x + width 
                    && x <= region.x + region.width 
                    && region.y <= y + height 
                    && y <= region.y + region.height;
            }
            return 
                region.x < x + width 
                && x < region.x + region.width 
                && region.y < y + height 
                && y < region.y + region.height;
        }

        public void UnionWith(RegionF region)
        {
            // Bounding box of both rectangles, including any gap between them.
            var minX = Math.Min(x, region.x);
            var maxX = Math.Max(x + width, region.x + region.width);
            var minY = Math.Min(y, region.y);
            var maxY = Math.Max(y + height, region.y + region.height);

            x = minX;
            width = maxX - minX;
            y = minY;
            height = maxY - minY;
        }

        public RegionF IntersectWidth(RegionF region)
        {
            return Intersect(this, region);
        }

        public static RegionF Union(RegionF a, RegionF b)
        {
            var minX = Math.Min(a.x, b.x);
            var maxX = Math.Max(a.x + a.width, b.x + b.width);
            var minY = Math.Min(a.y, b.y);
            var maxY = Math.Max(a.y + a.height, b.y + b.height);

            return new RegionF
            {
                x = minX,
                width = maxX - minX,
                y = minY,
                height = maxY - minY
            };
        }

        public static RegionF Intersect(RegionF a, RegionF b)
        {
            var minX = Math.Max(a.x, b.x); 
            var maxX = Math.Min(a.x + a.width, b.x + b.width);
            var minY = Math.Max(a.y, b.y);
            var maxY = Math.Min(a.y + a.height, b.y + b.height);

            // As in Region, touching inputs give a zero-size result at the shared edge, and
            // disjoint inputs fall through to the all-zero default.
            if (maxX >= minX && maxY >= minY)
            {
                return new RegionF
                {
                    x = minX,
                    width = maxX - minX,
                    y = minY,
                    height = maxY - minY
                };
            }

            return default(RegionF);
        }

        public string ToJson()
        {
            // The doubled braces produce literal braces around the field list.
            return $"{{x:{x}, y:{y}, width:{width}, height:{height}}}";
        }

        public void Set(float newX, float newY, float newWidth, float newHeight)
        {
            x = newX;
            y = newY;
            width = newWidth;
            height = newHeight;
        }
    }
}
