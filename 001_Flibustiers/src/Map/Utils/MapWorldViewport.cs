/*
 * A float rectangle in world space, used to clip world segments to a view. Intersect keeps a
 * segment whole when both ends lie inside. Otherwise it builds the visible part from the points
 * where the segment crosses the four edges; Intersects finds those points and the shared static
 * list collects them. Expand, Offset, Contains and the edge properties match MapViewport but use
 * float fields, and equality is defined against both MapWorldViewport and MapViewport.
 */
using System;
using System.Collections.Generic;
using Map.Objects;
using UnityEngine;

namespace Map.Utils
{
    public struct MapWorldViewport: IEquatable<MapViewport>
    {
        public float X;
        public float Y;
        public float Width;
        public float Height;

        public float Left => X;
        public float Right => X + Width;
        public float Top => Y;
        public float Bottom => Y + Height;
        public PointF Center => new PointF(X + Width / 2f, Y + Height / 2f);
        public bool IsEmpty => Math.Abs(X) < float.Epsilon && Math.Abs(Y) < float.Epsilon && Math.Abs(Width) < float.Epsilon && Math.Abs(Height) < float.Epsilon;

        /// <summary>
        /// Scratch list reused by every Intersect call and cleared at the start of each one; its
        /// contents only matter during a single call.
        /// </summary>
        private static readonly List<Vector2> _points = new List<Vector2>();

        /// <summary>
        /// Intersects two segments using cross products: t is the position along a, u the position
        /// along b, and both must lie in [0,1]. For a from (0,0) to (0,10) and b from (-5,5) to
        /// (5,5), the denominator is -100, t = -50 / -100 = 0.5 and u = 0.5, which gives (0,5).
        /// </summary>
        private static bool Intersects(Vector2 a1, Vector2 a2, Vector2 b1, Vector2 b2, out Vector2 intersection)
        {
            intersection = Vector2.zero;

            var denominator = (a2 - a1).x * (b2 - b1).y - (a2 - a1).y * (b2 - b1).x;

            // Parallel or collinear segments give a near-zero denominator and count as no
            // intersection, even when they overlap.
            if (Math.Abs(denominator) < float.Epsilon)
            {
                return false;
            }

            var numeratort = (b1 - a1).x * (b2 - b1).y - (b1 - a1).y * (b2 - b1).x;
            var t = numeratort / denominator;

            if (t < 0 || t > 1)
            {
                return false;
            }

            var numeratoru = (b1 - a1).x * (a2 - a1).y - (b1 - a1).y * (a2 - a1).x;
            var u = numeratoru / denominator;

            if (u < 0 || u > 1)
            {
                return false;
            }


            intersection = a1 + t * (a2 - a1);
            return true;
        }

        public static bool Intersect(MapWorldViewport worldViewport, MapWorldLine line, out MapWorldLine result)
        {
            result = new MapWorldLine();

            var fromIsIn = worldViewport.Contains(line.From);
            var toIsIn = worldViewport.Contains(line.To);

            // Contains is half-open, so an end lying exactly on the right or bottom edge counts as
            // outside and is left to the edge tests below.
            if (fromIsIn && toIsIn)
            {
                result.From = line.From;
                result.To = line.To;
                return true;
            }

            _points.Clear();

            Vector2 point;

            var lineFrom = line.From;
            var lineTo = line.To;


            // Left
            if (Intersects(
                new Vector2(worldViewport.X, worldViewport.Y),
                new Vector2(worldViewport.X, worldViewport.Y + worldViewport.Height),
                lineFrom,
                lineTo, out point))
                _points.Add(point);

            // Top
            if (Intersects(
                new Vector2(worldViewport.X, worldViewport.Y),
                new Vector2(worldViewport.X + worldViewport.Width, worldViewport.Y),
                lineFrom,
                lineTo, out point))
                _points.Add(point);

            // Right
            if (Intersects(
                new Vector2(worldViewport.X + worldViewport.Width, worldViewport.Y),
                new Vector2(worldViewport.X + worldViewport.Width, worldViewport.Y + worldViewport.Height),
                lineFrom,
                lineTo, out point))
                _points.Add(point);

            // Bottom
            if (Intersects(
                new Vector2(worldViewport.X, worldViewport.Y + worldViewport.Height),
                new Vector2(worldViewport.X + worldViewport.Width, worldViewport.Y + worldViewport.Height),
                lineFrom,
                lineTo, out point))
                _points.Add(point);

            // With two crossings the segment passes through the view; the ends follow the order of
            // the edge tests (left, top, right, bottom), not the direction of the input segment.
            if (_points.Count == 2)
            {
                result.From = _points[0];
                result.To = _points[1];
                return true;
            }

            // With one crossing, one end is inside: that end is kept and the crossing replaces the
            // outside end.
            if (_points.Count == 1)
            {
                if (fromIsIn)
                {
                    result.From = lineFrom;
                    result.To = _points[0];
                    return true;
                }

                result.From = _points[0];
                result.To = lineTo;
                return true;
            }

            // Any other count, including zero, returns false and leaves result at its default.
            return false;
        }

        /// <summary>
        /// Moves the origin back by value and grows the size by value, so the right and bottom
        /// edges stay in place.
        /// </summary>
        public MapWorldViewport Expand(int value)
        {
            X -= value;
            Y -= value;
            Width += value;
            Height += value;
            return this;
        }

        /// <summary>
        /// Grows by value on every side and clips to the map, taking the part below zero off the
        /// size before X and Y are clamped.
        /// </summary>
        public MapWorldViewport Expand(int value, MapSize maxSize)
        {
            X -= value;
            Y -= value;
            Width += value * 2;
            Height += value * 2;
            Width += Math.Min(0, X);
            Height += Math.Min(0, Y);
            X = Math.Max(0, X);
            Y = Math.Max(0, Y);
            Width = Math.Min(Width, maxSize.Width - X);
            Height = Math.Min(Height, maxSize.Height - Y);
            return this;
        }

        public bool Contains(Vector2 point)
        {
            return point.x >= X && point.x < X + Width && point.y >= Y && point.y < Y + Height;
        }

        public MapWorldViewport Offset(int x, int y, int width, int height)
        {
            X += x;
            Y += y;
            Width += width;
            Height += height;
            return this;
        }

        /// <summary>
        /// Compares against the integer viewport within float.Epsilon, so each float component has
        /// to match the integer almost exactly.
        /// </summary>
        public bool Equals(MapViewport other)
        {
            return Math.Abs(X - other.X) < float.Epsilon && Math.Abs(Y - other.Y) < float.Epsilon && Math.Abs(Width - other.Width) < float.Epsilon && Math.Abs(Height - other.Height) < float.Epsilon;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }
            if (obj is MapWorldViewport)
            {
                var other = (MapWorldViewport)obj;
                return X.Equals(other.X) && Y.Equals(other.Y) && Width.Equals(other.Width) && Height.Equals(other.Height);
            }
            return obj is MapViewport && Equals((MapViewport)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // hashCode starts as a float and each component is truncated to int as it is mixed
                // in, so viewports that differ only in their fractions can share a hash.
                var hashCode = X;
                hashCode = (int)(hashCode * 397) ^ (int)Y;
                hashCode = (int)(hashCode * 397) ^ (int)Width;
                hashCode = (int)(hashCode * 397) ^ (int)Height;
                return (int)hashCode;
            }
        }
    }
}
