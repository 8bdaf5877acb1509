/*
 * Describes a serializable decor placement at a grid cell: a prefab, a rotation and extra offset
 * points. A cell may point to a parent cell, and Root and RootPosition then resolve to that
 * parent.
 */
using System;

namespace Map.Objects
{
    [Serializable]
    public class DecorCell
    {
        public int X;
        public int Y;
        public string Name = "Decor";
        public string Prefab;
        public float Rotation;
        public Point[] Offset;

        /// <summary>
        /// Marked NonSerialized, so serializers that honour the attribute leave the parent link
        /// out.
        /// </summary>
        [NonSerialized]public DecorCell Parent;

        public Point Position
        {
            get { return new Point(X, Y); }
        }

        public bool HasParent
        {
            get { return Parent != null; }
        }

        public DecorCell Root
        {
            // Resolves only one level: a parent's own Parent is not followed.
            get { return Parent ?? this; }
        }

        public Point RootPosition
        {
            get { return Parent != null ? Parent.Position : Position; }
        }

        /// <summary>
        /// Compares only this cell's own X and Y with the given cell, even when a parent is set.
        /// </summary>
        public bool IsRoot(Point cell)
        {
            return X == cell.x && Y == cell.y;
        }
        
        public override string ToString()
        {
            return $"{X}:{Y}{Prefab}";
        }

        private bool EqualsCoords(int x, int y, int otherX, int otherY)
        {
            return x == otherX && y == otherY;
        }
    }
}
