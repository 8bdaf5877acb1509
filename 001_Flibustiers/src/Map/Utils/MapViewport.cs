/*
 * An integer rectangle of map cells with edges, center, containment and value equality, and it
 * converts implicitly to MapArea. Right and Bottom are exclusive: Contains accepts x from X up to
 * X + Width - 1. Expand and Offset change this instance in place and return the changed copy, so
 * the variable and the return value both hold the new rectangle.
 */
using System;
using Map.Objects;

namespace Map.Utils
{
    public struct MapViewport: IEquatable<MapViewport>
    {
        public int X;
        public int Y;
        public int Width;
        public int Height;

        public static implicit operator MapArea(MapViewport viewport)
        {
            return new MapArea
            {
                X = viewport.X,
                Y = viewport.Y,
                Width = viewport.Width,
                Height = viewport.Height
            };
        }

        public int Left => X;
        public int Right => X + Width;
        public int Top => Y;
        public int Bottom => Y + Height;
        /// <summary>
        /// Integer division truncates, so a width of 5 puts the center at X + 2.
        /// </summary>
        public Point Center => new Point(X + Width / 2, Y + Height / 2);
        /// <summary>
        /// Only the all-zero rectangle counts as empty; a zero-size rectangle at any other origin
        /// does not.
        /// </summary>
        public bool IsEmpty => X == 0 && Y == 0 && Width == 0 && Height == 0;

        /// <summary>
        /// Moves the origin back by value and grows the size by the same amount, so only the left
        /// and top edges move: X=4, W=6 and value 2 give X=2 and W=8, with Right still 10.
        /// </summary>
        public MapViewport Expand(int value)
        {
            X -= value;
            Y -= value;
            Width += value;
            Height += value;
            return this;
        }

        /// <summary>
        /// Grows the viewport by value on every side, then clamps it to the map. For example, X=2,
        /// W=10, value 5 and map width 12 gives X=0 and W=min(17,12)=12.
        /// </summary>
        public MapViewport Expand(int value, MapSize maxSize)
        {
            X -= value;
            Y -= value;
            Width += value * 2;
            Height += value * 2;
            // The part pushed below zero is taken off the size before X is clamped, so the far
            // edge stays where the growth put it.
            Width += Math.Min(0, X);
            Height += Math.Min(0, Y);
            X = Math.Max(0, X);
            Y = Math.Max(0, Y);
            Width = Math.Min(Width, maxSize.Width - X);
            Height = Math.Min(Height, maxSize.Height - Y);
            return this;
        }

        public bool Contains(Point point)
        {
            return point.x >= X && point.x < X + Width && point.y >= Y && point.y < Y + Height;
        }

        public MapViewport Offset(int x, int y, int width, int height)
        {
            X += x;
            Y += y;
            Width += width;
            Height += height;
            return this;
        }

        public bool Equals(MapViewport other)
        {
            return X == other.X && Y == other.Y && Width == other.Width && Height == other.Height;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }
            return obj is MapViewport && Equals((MapViewport)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = X;
                hashCode = (hashCode * 397) ^ Y;
                hashCode = (hashCode * 397) ^ Width;
                hashCode = (hashCode * 397) ^ Height;
                return hashCode;
            }
        }
    }
}
