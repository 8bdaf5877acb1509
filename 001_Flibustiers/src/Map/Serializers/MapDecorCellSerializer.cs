/*
 * Acts as the front door for decor grid serialization: writing always goes through
 * MapDecorCellV2Serializer, and reading picks V1, V2 or the untagged default reader from a version
 * tag at the start of the bytes.
 */
using System.Collections.Generic;
using Map.Objects;

namespace Map.Serializers
{
    public static class MapDecorCellSerializer
    {
        public static byte[] ToBytes(DecorCell[,] cells)
        {
            List<DecorCell> decorCells = new List<DecorCell>();
            int width = cells.GetLength(0), height = cells.GetLength(1);
            // Enumerates the 2D array with the second index changing fastest and keeps only the
            // non-null cells, in that order.
            foreach (var cell in cells)
            {
                if (cell != null)
                {
                    decorCells.Add(cell);
                }
            }

            return ToBytes(decorCells.ToArray(), (short)width, (short)height);
        }

        public static byte[] ToBytes(DecorCell[] cells, short width, short height)
        {
            return MapDecorCellV2Serializer.ToBytes(cells, width, height);
        }

        public static DecorCell[,] FromBytes(byte[] bytes)
        {
            int version = ReadVerion(bytes);
            switch (version)
            {
                case 1:
                    return MapDecorCellV1Serializer.FromBytes(bytes);
                case 2:
                    return MapDecorCellV2Serializer.FromBytes(bytes);
                default:
                    return MapDecorCellDefaultSerializer.FromBytes(bytes);
            }
        }

        public static int ReadVerion(byte[] bytes)
        {
            // Needs at least four bytes starting with the three-byte tag; byte 3 is then the
            // version, so the tag followed by 2 selects V2. Anything else returns 0, which
            // FromBytes sends to the default reader along with any unknown version number.
            if (bytes.Length > 3)
            {
                if (bytes[0] == 'D' && bytes[1] == 'C' && bytes[2] == 'U')
                {
                    return bytes[3];
                }
            }
            return 0;
        }

        public static byte[] GetVersionHeader(byte version)
        {
            return new byte[] { 68, 67, 85, version };
        }
    }
}
