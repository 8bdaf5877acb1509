/*
 * Mutable, serializable width and height pair. Contains treats the size as half-open ranges: for
 * 512 by 1024, x runs 0 to 511 and y runs 0 to 1023.
 */
using System;
using Object = UnityEngine.Object;

namespace Map.Utils
{
    [Serializable]
    public class MapSize
    {
        public int Width;
        public int Height;

        public MapSize(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public override string ToString()
        {
            return $"(w:{Width}, h:{Height})";
        }

        public bool Contains(Point point)
        {
            return point.x >= 0 && point.x < Width && point.y >= 0 && point.y < Height;
        }
    }
}
