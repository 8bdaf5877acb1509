/*
 * Writes and reads version 1 of the tagged decor format, which stores each distinct prefab name
 * once in a table and has every cell refer to it by an Int16 index. ToBytes first builds the table
 * and the per-cell records, then writes the version header, Int16 width and height, the name
 * table, an Int32 cell count and the records; FromBytes skips the header and rebuilds the grid in
 * the same order.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Map.Objects;

namespace Map.Serializers
{
    public class MapDecorCellV1Serializer
    {
        public static byte[] ToBytes(DecorCell[] decors, short width, short height)
        {
            using (var stream = new MemoryStream())
            {
                var data = new List<DecorSaveData>();
                // Maps each prefab name to its table slot in first-seen order; for prefabs a, b, a
                // the cells get indices 0, 1, 0 and the table holds two names.
                var prefabToIndex = new Dictionary<string, short>();
                
                short prefabIndex = 0;

                foreach (var cell in decors)
                {
                    short index;
                    if (cell.Prefab != null)
                    {
                         if (!prefabToIndex.TryGetValue(cell.Prefab, out index))
                         {
                             prefabToIndex.Add(cell.Prefab, prefabIndex);
                             index = prefabIndex;
                             prefabIndex += 1;
                         }
                    }
                    else
                    {
                        // Cells without a prefab are marked -1 and never enter the table, so
                        // GetBytes below is never handed null.
                        index = -1;
                    }
                    
                    data.Add(new DecorSaveData
                    {
                        Prefab = index,
                        X = (short) cell.X,
                        Y = (short) cell.Y,
                        Rotation = cell.Rotation
                    });
                }

                var prefabNames = new string[prefabToIndex.Count];
                foreach (var pair in prefabToIndex)
                {
                    // Dictionary enumeration order is not fixed, so names are placed by their
                    // stored index, which makes table position i match index i in the records.
                    prefabNames[pair.Value] = pair.Key;
                }

                
                var writer = new BinaryWriter(stream);
                
                // Four bytes: the shared tag from MapDecorCellSerializer plus version 1, which
                // lets its ReadVerion route these bytes back here.
                writer.Write(MapDecorCellSerializer.GetVersionHeader(1));
                
                writer.Write(width);
                writer.Write(height);

                writer.Write((short) prefabNames.Length);
                foreach (var prefabName in prefabNames)
                {
                    var nameInBytes = GetBytes(prefabName);
                    writer.Write((short) nameInBytes.Length);
                    writer.Write(nameInBytes);
                }
                
                writer.Write(data.Count);
                
                foreach (var cell in data)
                {
                    writer.Write(cell.X);
                    writer.Write(cell.Y);
                    writer.Write(cell.Rotation);
                    // Constant placeholder flag, which keeps the record in the same x, y,
                    // rotation, bool shape as the default format.
                    writer.Write(false);
                    writer.Write(cell.Prefab);
                }
                
                return stream.ToArray();
            }
        }
        
        public static DecorCell[,] FromBytes(byte[] bytes)
        {
            using (var mem = new MemoryStream(bytes))
            {
                // Skips the four-byte version header, which MapDecorCellSerializer has already
                // inspected.
                mem.Position = 4;
                
                var reader = new BinaryReader(mem);
                
                var width = reader.ReadInt16();
                var height = reader.ReadInt16();

                // Cells are placed by their stored coordinates, so positions without a record stay
                // null.
                var cells = new DecorCell[width, height];

                var prefabsCount = reader.ReadInt16();
                var prefabs = new string[prefabsCount];

                for (var i = 0; i < prefabsCount; i++)
                {
                    var length = reader.ReadInt16();
                    var bytesData = reader.ReadBytes(length);
                    prefabs[i] = GetString(bytesData);
                }

                var cellsLength = reader.ReadInt32();

                for (var i = 0; i < cellsLength; i++)
                {
                    var cell = new DecorCell();
                    cell.X = reader.ReadInt16();
                    cell.Y = reader.ReadInt16();
                    cell.Rotation = reader.ReadSingle();
                    reader.ReadBoolean(); // unused

                    var prefabIndex = reader.ReadInt16();
                    if (prefabIndex == -1)
                    {
                         cell.Prefab = null;   
                    }
                    else
                    {
                        // Any index other than -1 must fall inside the name table; a table with n
                        // names accepts 0 to n-1.
                        cell.Prefab = prefabs[prefabIndex];
                    }
                    cells[cell.X, cell.Y] = cell;
                }

                return cells;
            }
        }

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
            // There is no null check because the only caller passes names taken from the table,
            // which holds only non-null prefabs.
            var result = new byte[value.Length];
            for (var i = 0; i < value.Length; i++)
            {
                result[i] = (byte) value[i];
            }

            return result;
        }
        
        private class DecorSaveData
        {
            public short X;
            public short Y;

            public short Prefab;
            public float Rotation;
        }
    }
}
