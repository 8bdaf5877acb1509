/*
 * Reads and writes the untagged decor layout that MapDecorCellSerializer falls back to when no
 * version tag is found. The layout is Int16 width and height, an Int32 cell count, then per cell
 * Int16 x, Int16 y, a float rotation, a bool and a length-prefixed prefab name stored one byte per
 * char.
 */
using System.IO;
using Map.Objects;

namespace Map.Serializers
{
    public class MapDecorCellDefaultSerializer
    {
        public static byte[] ToBytes(DecorCell[] cells, short width, short height)
        {
            using (var stream = new MemoryStream())
            {
                var writer = new BinaryWriter(stream);

                writer.Write(width);
                writer.Write(height);
            
                writer.Write(cells.Length);
                foreach (var cell in cells)
                {
                    writer.Write((short) cell.X);
                    writer.Write((short) cell.Y);
                    writer.Write(cell.Rotation);
                    // Written as a constant false; FromBytes reads it back but does not keep it.
                    writer.Write(false);

                    var nameInBytes = GetBytes(cell.Prefab);
                    writer.Write((short) nameInBytes.Length);
                    writer.Write(nameInBytes);
                }

                return stream.ToArray();
            }
        }

        public static DecorCell[,] FromBytes(byte[] bytes)
        {
            using (var mem = new MemoryStream(bytes))
            {
                var reader = new BinaryReader(mem);

                var width = reader.ReadInt16();
                var height = reader.ReadInt16();

                // The grid comes from the stored size, so a cell with x or y outside it throws on
                // assignment, and a repeated coordinate keeps the last cell read.
                var cells = new DecorCell[width, height];

                var cellsLength = reader.ReadInt32();

                for (var i = 0; i < cellsLength; i++)
                {
                    var x = reader.ReadInt16();
                    var y = reader.ReadInt16();
                    var rotation = reader.ReadSingle();
                    var depth = reader.ReadBoolean();

                    var length = reader.ReadInt16();
                    string name = null;
                    // A zero length yields a null Prefab, so both null and empty names come back
                    // as null.
                    if (length > 0)
                    {
                        var bytesData = reader.ReadBytes(length);
                        name = GetString(bytesData);
                    }

                    cells[x, y] = new DecorCell {X = x, Y = y, Prefab = name, Rotation = rotation};
                }

                return cells;
            }
        }

        private static string GetString(byte[] bytes)
        {
            var chars = new char[bytes.Length];
            for (var i = 0; i < bytes.Length; i++)
            {
                // Each byte maps to the char with the same code, the reverse of GetBytes, which
                // keeps only the low 8 bits of each char.
                chars[i] = (char) bytes[i];
            }

            return new string(chars);
        }

        private static byte[] GetBytes(string value)
        {
            if (value == null) return new byte[0];
            
            var result = new byte[value.Length];
            for (var i = 0; i < value.Length; i++)
            {
                result[i] = (byte) value[i];
            }

            return result;
        }
    }
}
