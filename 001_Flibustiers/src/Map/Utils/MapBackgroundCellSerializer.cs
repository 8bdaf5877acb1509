/*
 * Serializes the background sprite grid, a 2D array of cells that each name a sprite id. Two
 * formats sit behind IMapBackgroundCellSerializer: V1, an untagged list of length-prefixed strings
 * per cell, and V2, a tagged format with a palette of distinct ids and one byte per cell. The
 * static facade always writes V2 and, when reading, walks a chain from V2 to its fallback V1 until
 * a reader returns a non-null grid.
 */
using System.IO;
using System.Linq;
using Map.Objects;

namespace Map.Utils
{
    public class MapBackgroundCellSerializer
    {
        /// <summary>
        /// V2 is tried first; its Fallback is V1, whose own Fallback is null and ends the chain.
        /// </summary>
        private static readonly IMapBackgroundCellSerializer _serializers =
                new MapBackgroundCellSerializerV2(new MapBackgroundCellSerializerV1(null));

        public static MapBackgroundCell[,] FromBytes(byte[] bytes)
        {
            IMapBackgroundCellSerializer serializer = _serializers;
            while (serializer != null)
            {
                var result = serializer.FromBytes(bytes);
                // A null result means the reader did not recognize the bytes, which V2 reports
                // when its tag is missing; V1 does no such check.
                if (result == null)
                {
                    serializer = serializer.Fallback;
                }
                else
                {
                    return result;
                }
            }
            
            // Reached only if every reader in the chain returned null.
            return null;
        }

        public static byte[] ToBytes(MapBackgroundCell[,] cells)
        {
            return _serializers.ToBytes(cells);
        }
    }

    public class MapBackgroundCellSerializerV1: IMapBackgroundCellSerializer
    {

        public MapBackgroundCellSerializerV1(IMapBackgroundCellSerializer fallback)
        {
            Fallback = fallback;
        }

        public MapBackgroundCell[,] FromBytes(byte[] bytes)
        {
            using (var stream = new MemoryStream(bytes))
            {
                var reader = new BinaryReader(stream);
                var width = reader.ReadInt16();
                var height = reader.ReadInt16();
                // Cells are read x-major, matching ToBytes, and each cell's Point is rebuilt from
                // its array position rather than stored.
                var spriteCells = new MapBackgroundCell[width, height];
                for (var x = 0; x < width; x++)
                {
                    for (var y = 0; y < height; y++)
                    {
                        // Each cell is an Int16 length followed by that many bytes, one char per
                        // byte.
                        var length = reader.ReadInt16();
                        var cellStr = GetString(reader.ReadBytes(length));

                        spriteCells[x, y] = new MapBackgroundCell {Id = cellStr, Point = new Point(x, y)};
                    }
                }

                return spriteCells;
            }
        }

        public byte[] ToBytes(MapBackgroundCell[,] cells)
        {
            using (var stream = new MemoryStream())
            {
                var writer = new BinaryWriter(stream);
                var xLength = cells.GetLength(0);
                var yLength = cells.GetLength(1);
                writer.Write((short) xLength);
                writer.Write((short) yLength);

                for (var x = 0; x < xLength; x++)
                {
                    for (var y = 0; y < yLength; y++)
                    {
                        var cell = cells[x, y];
                        // Chars are cast to single bytes, so only codes up to 255 round-trip
                        // through GetString.
                        var bytes = GetBytes(cell.Id);
                        writer.Write((short) bytes.Length);
                        writer.Write(bytes);
                    }
                }

                return stream.ToArray();
            }
        }

        public IMapBackgroundCellSerializer Fallback { get; private set; }

        private static string GetString(byte[] bytes)
        {
            var chars = new char[bytes.Length];
            for (var i = 0; i < bytes.Length; i++)
            {
                chars[i] = (char) bytes[i];
            }

            return new string(chars);
        }

        private static byte[] GetBytes(string value)
        {
            var result = new byte[value.Length];
            for (var i = 0; i < value.Length; i++)
            {
                result[i] = (byte) value[i];
            }

            return result;
        }
    }

    public class MapBackgroundCellSerializerV2 : IMapBackgroundCellSerializer
    {
        /// <summary>
        /// The fallback is only followed by the facade's chain; V2 itself never calls it.
        /// </summary>
        public MapBackgroundCellSerializerV2(IMapBackgroundCellSerializer fallback)
        {
            Fallback = fallback;
        }

        public MapBackgroundCell[,] FromBytes(byte[] bytes)
        {
            if (!ReadHead(bytes))
            {
                return null;
            }
            using (var stream = new MemoryStream(bytes, false))
            {
                // Skips the three tag bytes that ReadHead has already checked.
                stream.Position = 3;
                var reader = new BinaryReader(stream);
                // Width, height and palette size each take one byte, so this format covers values
                // from 0 to 255.
                var xLength = reader.ReadByte();
                var yLength = reader.ReadByte();
                var spriteListCount = reader.ReadByte();
                var spriteList = new string[spriteListCount];
                for (var i = 0; i < spriteListCount; i++)
                {
                    var length = reader.ReadByte();
                    var chars = new char[length];
                    var bytesStr = reader.ReadBytes(length);
                    for (var i1 = 0; i1 < length; i1++)
                    {
                        chars[i1] = (char) bytesStr[i1];
                    }

                    spriteList[i] = new string(chars);
                }

                var cells = new MapBackgroundCell[xLength, yLength];
                for (var ix = 0; ix < xLength; ix++)
                {
                    for (var iy = 0; iy < yLength; iy++)
                    {
                        var key = reader.ReadByte();
                        // Each cell byte indexes the palette; a palette of sea, sand with cell
                        // bytes 0, 1, 0 gives ids sea, sand, sea.
                        cells[ix, iy] = new MapBackgroundCell {Id = spriteList[key], Point = new Point(ix, iy)};
                    }
                }

                return cells;
            }
        }

        public byte[] ToBytes(MapBackgroundCell[,] cells)
        {
            using (var stream = new MemoryStream())
            {
                var writer = new BinaryWriter(stream);

                writer.Write((byte) 'B');
                writer.Write((byte) 'G');
                writer.Write((byte) '2');

                var xLength = cells.GetLength(0);
                var yLength = cells.GetLength(1);

                writer.Write((byte) xLength);
                writer.Write((byte) yLength);

                // Assigns palette indices in first-seen order over the grid's enumeration, so the
                // first id met gets 0.
                byte spriteIndex = 0;
                var sprites = new System.Collections.Generic.Dictionary<string, byte>();
                foreach (var cell in cells)
                {
                    if (!sprites.ContainsKey(cell.Id))
                    {
                        sprites.Add(cell.Id, spriteIndex);
                        spriteIndex++;
                    }
                }

                // Dictionary order is not fixed, so the ids are sorted by index before writing;
                // the palette position of each id then equals the byte written for its cells.
                var sortedKeys = sprites.OrderBy(k => k.Value).Select(k => k.Key).ToArray();

                writer.Write((byte) sprites.Count);
                for (var i = 0; i < sortedKeys.Length; i++)
                {
                    var str = sortedKeys[i];
                    // One length byte and one byte per char, so each id must be at most 255 chars
                    // with codes up to 255.
                    writer.Write((byte) str.Length);
                    foreach (var c in str)
                    {
                        writer.Write((byte) c);
                    }
                }

                // Uses the same x-major order that FromBytes reads back.
                for (var ix = 0; ix < xLength; ix++)
                {
                    for (var iy = 0; iy < yLength; iy++)
                    {
                        var cell = cells[ix, iy];
                        var index = sprites[cell.Id];
                        writer.Write(index);
                    }
                }
                return stream.ToArray();
            }
        }

        public IMapBackgroundCellSerializer Fallback { get; private set; }

        /// <summary>
        /// Checks for the three-byte tag written at the start of ToBytes; shorter buffers fail the
        /// check instead of throwing.
        /// </summary>
        private bool ReadHead(byte[] bytes)
        {
            if (bytes.Length < 3) return false;
            if (bytes[0] != 'B') return false;
            if (bytes[1] != 'G') return false;
            if (bytes[2] != '2') return false;
            return true;
        }
    }
}
