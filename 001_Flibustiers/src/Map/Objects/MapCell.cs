/*
 * Represents a map grid cell: its coordinates plus the server object data placed on it. With no
 * data, ObjectType casts 0 to the enum, and GetName calls the name helper with null.
 */
using Flibustiers.Client.Assets.System.Core.Extensions;
using BelneVo.Flibustiers.Common.Api;

namespace Map.Objects
{
    public class MapCell
    {
        public int X;
        public int Y;

        public KingdomCellObjectRpc Data;

        public Point Point
        {
            get { return new Point(X, Y); }
        }

        public KingdomCellObjectType ObjectType
        {
            get { return (KingdomCellObjectType)(Data != null ? Data.ObjectType : 0); }
        }

        public bool IsAllianceHall
        {
            get { return ObjectType == KingdomCellObjectType.AllianceHall; }
        }

        public bool IsLocation(KingdomLocation location)
        {
            // Dereferences location, so a null argument throws.
            return X == location.X && Y == location.Y;
        }

        public string GetName()
        {
            return Data != null ? Data.GetName(): KingdomCellObjectClientEx.GetName(null);
        }
    }
}
