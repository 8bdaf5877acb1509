/*
 * Holds the four world-space corners of a view, with a flat footprint on the x/z plane, edge
 * widths and value equality. Empty is the all-zero default, which IsEmpty compares against.
 */
using System;
using Map.Objects;
using UnityEngine;

namespace Map.View
{
    public struct WorldViewport : IEquatable<WorldViewport>
    {
        public static readonly WorldViewport Empty = new WorldViewport();

        public Vector3 TopLeft;
        public Vector3 TopRight;
        public Vector3 BottomLeft;
        public Vector3 BottomRight;

        public RegionF Region
        {
            get
            {
                // The origin is always TopLeft, with the width taken from the top edge's x span
                // and the height from the left edge's z span. For TopLeft (0,0,10), TopRight
                // (8,0,10) and BottomLeft (1,0,2) this gives (0,10,8,8).
                return new RegionF(TopLeft.x, TopLeft.z, 
                    Mathf.Abs(TopRight.x - TopLeft.x), 
                    Mathf.Abs(BottomLeft.z - TopLeft.z));
            }
        }

        public float MaxWidth
        {
            // MaxWidth is the top edge's x span and MinWidth the bottom edge's x span.
            get { return Math.Abs(TopRight.x - TopLeft.x); }
        }

        public float MinWidth
        {
            get { return Math.Abs(BottomRight.x - BottomLeft.x); }
        }

        public float Height
        {
            // Measures the y difference between the left corners, unlike Region, whose height is
            // the z difference.
            get { return Math.Abs(BottomLeft.y - TopLeft.y); }
        }

        public bool IsEmpty
        {
            get { return TopLeft == Empty.TopLeft && TopRight == Empty.TopRight && BottomLeft == Empty.BottomLeft && BottomRight == Empty.BottomRight; }
        }

        public bool IsIntersect(WorldViewport other)
        {
            // Edge-inclusive, so viewports whose footprints only touch count as intersecting.
            return Region.IsIntersect(other.Region, true);
        }

        public bool Equals(WorldViewport other)
        {
            return TopLeft.Equals(other.TopLeft) && TopRight.Equals(other.TopRight) && BottomLeft.Equals(other.BottomLeft) && BottomRight.Equals(other.BottomRight);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            return obj is WorldViewport && Equals((WorldViewport)obj);
        }

        public override int GetHashCode()
        {
            // Hashes of the four corners are chained by multiplying by 397 and xoring; unchecked
            // lets the multiply wrap.
            unchecked
            {
                var hashCode = TopLeft.GetHashCode();
                hashCode = (hashCode * 397) ^ TopRight.GetHashCode();
                hashCode = (hashCode * 397) ^ BottomLeft.GetHashCode();
                hashCode = (hashCode * 397) ^ BottomRight.GetHashCode();
                return hashCode;
            }
        }
    }
}
