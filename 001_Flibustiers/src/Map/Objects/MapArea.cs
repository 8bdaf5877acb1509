/*
 * Describes an integer rectangle with value equality over all four fields and a matching hash, so
 * it works as a dictionary key.
 */
using System;

namespace Map.Objects
{
    public struct MapArea : IEquatable<MapArea>
    {
        public int X;
        public int Y;
        public int Width;
        public int Height;

        public bool Equals(MapArea other)
        {
            return other.X == X && other.Y == Y 
                && other.Width == Width && other.Height == Height;
        }

        public override bool Equals(object other)
        {
            if (ReferenceEquals(null, other)) return false;
            // A boxed value of any other type, or null, compares unequal.
            return other is MapArea && Equals((MapArea)other);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // The width/height pair and the x/y pair are each mixed by multiplying by 397 and
                // xoring; unchecked lets the multiply wrap instead of throwing.
                return ((Width * 397) ^ Height) ^ ((X * 397) ^ Y);
            }
        }

        public override string ToString()
        {
            return $"(X:{X}, Y:{Y}, W:{Width}, H:{Height})";
        }
    }
}
