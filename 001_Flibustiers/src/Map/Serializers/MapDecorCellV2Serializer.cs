/*
 * Converts decor placement to and from a compact binary layout. ToBytes takes a flat array of
 * decor cells and writes a version header, the width and height, a table of distinct prefab names,
 * then one record per top-level decor. Each record holds its position, rotation, prefab index and
 * non-zero offsets. FromBytes reads that layout back into a width-by-height grid and rebuilds the
 * child cells that ToBytes skipped from each decor's stored offsets. Both sides encode names one
 * byte per character through GetBytes and GetString, so the two methods must change together
 * whenever the layout does.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Map.Converters;
using Map.Objects;

namespace Map.Serializers
{
    public class MapDecorCellV2Serializer
    {
        public static byte[] ToBytes(DecorCell[] decors, short width, short height)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                var decorDatas = new List<DecorSaveData>();

                var decorCount = 0;
                var prefabDict = new Dictionary<string, short>();
                for (var i = 0; i < decors.Length; i++)
                {
                    var decor = decors[i];
                    // Null slots and cells that have a parent are not written; FromBytes recreates
                    // child cells from the parent's offsets.
                    if (decor != null && !decor.HasParent)
                    {
                        short decorIndex;

                        if (decor.Prefab != null)
                        {
                            // Prefab names are numbered in order of first appearance. For example,
                            // prefabs "a", "b", "a" get indices 0, 1, 0, and the table holds two
                            // names.
                            if (!prefabDict.TryGetValue(decor.Prefab, out decorIndex))
                            {
                                prefabDict.Add(decor.Prefab, (short) decorCount);
                                decorIndex = (short) decorCount;
                                decorCount++;
                            }
                        }
                        else
                        {
                            // -1 marks a decor with no prefab, and FromBytes turns it back into
                            // null.
                            decorIndex = -1;
                        }

                        decorDatas.Add(new DecorSaveData
                        {
                            Prefab = decorIndex,
                            X = (short) decor.X,
                            Y = (short) decor.Y,
                            Rotation = decor.Rotation,
                            Offsets = decor.Offset != null ? decor.Offset.Select(o => new DecorOffset
                            {
                                X = (short) o.x,
                                Y = (short) o.y
                            }).ToArray() : null,
                        });
                    }
                }
                
                // Placing each name at the slot given by its dictionary value makes the array
                // position equal the stored index, which FromBytes relies on when it looks names
                // up.
                var decorPrefabNames = new string[prefabDict.Count];
                foreach (var pair in prefabDict)
                {
                    decorPrefabNames[pair.Value] = pair.Key;
                }
                
                BinaryWriter bw = new BinaryWriter(ms);

                // FromBytes skips the first 4 bytes without reading them, so this layout reads
                // back correctly only while the header takes exactly 4 bytes.
                bw.Write(MapDecorCellSerializer.GetVersionHeader(2));
                bw.Write(width);
                bw.Write(height);
                // The name count and each name's length are 16-bit values, and each name byte
                // holds one character's low 8 bits.
                bw.Write((short)decorPrefabNames.Length);

                foreach (string prefabName in decorPrefabNames)
                {
                    var bytes = GetBytes(prefabName);
                    bw.Write((short)bytes.Length);
                    bw.Write(bytes);
                }
                
                // The record count is a 32-bit int, unlike the 16-bit prefab count.
                bw.Write(decorDatas.Count);
                foreach (var data in decorDatas)
                {
                    bw.Write(data.X);
                    bw.Write(data.Y);
                    bw.Write(data.Rotation);
                    bw.Write(data.Prefab);

                    // Only non-zero offsets are written, and their count is stored in a single
                    // byte. A decor whose offsets are all zero, or whose Offset is null, gets a
                    // count of 0 and reads back with a null Offset.
                    byte offsetCount = (byte) (data.Offsets == null ? 0 : data.Offsets.Count(o => !o.IsEmpty));
                    bw.Write(offsetCount);
                    if (offsetCount != 0)
                    {
                        foreach (var o in data.Offsets.Where(o => !o.IsEmpty))
                        {
                            bw.Write(o.X);
                            bw.Write(o.Y);
                        }
                    }
                }
                
                return ms.ToArray();
            }
        }

        private class DecorSaveData
        {
            public short X;
            public short Y;
            public short Prefab;
            public float Rotation;
            public DecorOffset [] Offsets;
        }

        private class DecorOffset
        {
            public short X;
            public short Y;

            public bool IsEmpty => X == 0 && Y == 0;
        }
        
        public static DecorCell[,] FromBytes(byte[] bytes)
        {
            using (MemoryStream ms = new MemoryStream(bytes))
            {
                // Skips the version header without checking it.
                ms.Position = 4;
                BinaryReader br = new BinaryReader(ms);

                var width = br.ReadInt16();
                var height = br.ReadInt16();
                // The grid is indexed [x, y], so a record whose position or offset target falls
                // outside width by height throws.
                var cells = new DecorCell[width, height];

                var prefabCount = br.ReadInt16();
                var decorPrefabNames = new string[prefabCount];
                for (var i = 0; i < prefabCount; i++)
                {
                    var length = br.ReadInt16();
                    var nameBytes = br.ReadBytes(length);
                    decorPrefabNames[i] = GetString(nameBytes);
                }

                var decorCount = br.ReadInt32();
                for (var i = 0; i < decorCount; i++)
                {
                    var decor = new DecorCell();
                    decor.X = br.ReadInt16();
                    decor.Y = br.ReadInt16();
                    decor.Rotation = br.ReadSingle();

                    var prefabIndex = br.ReadInt16();
                    // -1 is the no-prefab marker written by ToBytes; any other value indexes the
                    // name table read above.
                    if (prefabIndex == -1)
                    {
                        decor.Prefab = null;
                    }
                    else
                    {
                        decor.Prefab = decorPrefabNames[prefabIndex];
                    }

                    var offsetCount = br.ReadByte();
                    if (offsetCount != 0)
                    {
                        // The array has one more slot than the offsets read, and the last slot
                        // stays default. For example, a count of 2 gives a 3-element array with
                        // entries 0 and 1 filled.
                        decor.Offset = new Point[offsetCount + 1];
                        for (var j = 0; j < offsetCount; j++)
                        {
                            var offsetX = br.ReadInt16();
                            var offsetY = br.ReadInt16();
                            decor.Offset[j] = new Point(offsetX, offsetY);

                            // Each non-zero offset puts a child DecorCell, whose Parent is this
                            // decor, on the cell that the offset reaches from the decor's
                            // position.
                            if (offsetX != 0 || offsetY != 0)
                            {
                                var position = MapConverter.GetPosition(decor.Position, new Point(offsetX, offsetY));
                                cells[position.x, position.y] = new DecorCell
                                {
                                    Parent = decor,
                                    X = position.x,
                                    Y = position.y
                                };
                            }
                        }
                    }

                    // The decor is stored after its children, so if an offset lands on its own
                    // cell the decor itself wins. A later record that lands on the same cell
                    // replaces whatever is there.
                    cells[decor.X, decor.Y] = decor;
                }

                return cells;
            }
        }   
        
        /// <summary>
        /// Widens each byte to a char, which reverses GetBytes for characters 0 to 255.
        /// </summary>
        private static string GetString(byte[] bytes)
        {
            var chars = new char[bytes.Length];
            for (int i = 0; i < bytes.Length; i++)
            {
                chars[i] = (char)bytes[i];
            }

            return new string(chars);
        }
        
        /// <summary>
        /// Keeps only the low 8 bits of each char, so characters above 255 do not survive a round
        /// trip through GetString.
        /// </summary>
        private static byte[] GetBytes(string value)
        {
            var bytes = new byte[value.Length];
            for (var i = 0; i < value.Length; i++)
            {
                bytes[i] = (byte) value[i];
            }

            return bytes;
        }
    }
}
