/*
 * Converts a BitArea's size and bit contents to and from bytes: an Int32 width, an Int32 height,
 * then the BitArray's byte form filling the rest of the buffer.
 */
using System.IO;
using Map.Objects;
using Utils.Collections;

namespace Map.Serializers
{
    public class MapBitAreaSerializer
    {
        public static byte[] ToBytes(int width, int height, BitArray array)
        {
            using (var stream = new MemoryStream())
            {
                var writer = new BinaryWriter(stream);
            
                writer.Write(width);
                writer.Write(height);

                writer.Write(array.ToArrayByte());
                return stream.ToArray();                
            }
        }

        public static BitArea FromBytes(byte[] bytes)
        {
            using (var mem = new MemoryStream(bytes))
            {
                var reader = new BinaryReader(mem);

                var width = reader.ReadInt32();
                var height = reader.ReadInt32();

                // Takes every byte left after the 8-byte size header as bit data, so the buffer
                // must end where the bits end.
                var bitBytes = reader.ReadBytes((int) (mem.Length - mem.Position));

                return new BitArea(width, height, new BitArray(bitBytes));
            }
        }

    }
}
