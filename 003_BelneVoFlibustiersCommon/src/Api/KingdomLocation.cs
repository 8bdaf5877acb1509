/*
 * One cell of the kingdom map by column X and row Y. Two locations are equal when both numbers
 * match; DistanceTo is the straight-line distance in cells.
 */
using System;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class KingdomLocation : IExtensible
    {
        private IExtension __pbn__extensionData;

        /// <summary>
        /// Used by the serializer, and leaves the location at 0, 0.
        /// </summary>
        public KingdomLocation()
        {
        }

        public KingdomLocation(int x, int y)
        {
            X = x;
            Y = y;
        }

        [ProtoMember(1, IsRequired = true)]
        public int X { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public int Y { get; set; }

        /// <summary>
        /// Example: from (1, 2) to (4, 6) gives dx 3 and dy 4, so the distance is 5. The other
        /// location must not be null.
        /// </summary>
        public double DistanceTo(KingdomLocation other)
        {
            double dx = other.X - X;
            double dy = other.Y - Y;
            return Math.Sqrt(dx * dx + dy * dy);
        }

        /// <summary>
        /// Value equality on X and Y; a null other gives false instead of throwing.
        /// </summary>
        public bool Equals(KingdomLocation other)
        {
            return !ReferenceEquals(null, other) && X == other.X && Y == other.Y;
        }

        /// <summary>
        /// An object of another type becomes null through as, so it compares false.
        /// </summary>
        public override bool Equals(object obj)
        {
            return Equals(obj as KingdomLocation);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Equal locations give equal hashes. Example: (2, 5) gives 794 ^ 5 = 799.
                // Unchecked lets a large X wrap instead of throwing in a checked build.
                return (X * 397) ^ Y;
            }
        }

        public override string ToString()
        {
            return string.Format("X: {0}, Y: {1}", X, Y);
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
