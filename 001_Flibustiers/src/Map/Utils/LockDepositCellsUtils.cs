/*
 * Packs an array of grid points into bytes and back: an Int32 count followed by an Int32 x and y
 * for each point, in the little-endian order BinaryWriter uses. ToPoints is an extension on byte[]
 * and reads exactly count points, ignoring any trailing bytes.
 */
using System.IO;

namespace Map.Utils
{
    public static class LockDepositCellsUtils
    {
        public static Point[] ToPoints(this byte[] bytes)
        {
            var reader = new BinaryReader(new MemoryStream(bytes) {Position = 0});
            var count = reader.ReadInt32();
            var points = new Point[count];

            for (var i = 0; i < count; i++)
            {
                var x = reader.ReadInt32();
                var y = reader.ReadInt32();
                points[i] = new Point { x = x, y = y };
            }

            return points;
        }

        public static byte[] ToBytes(Point[] points)
        {
            var stream = new MemoryStream();
            var writer = new BinaryWriter(stream);

            writer.Write(points.Length);
            foreach (var point in points)
            {
                writer.Write(point.x);
                writer.Write(point.y);
            }

            return stream.ToArray();
        }
    }
}
