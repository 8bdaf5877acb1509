/*
 * Describes an axis-aligned rectangle of map cells by its top-left cell and size, with tests for
 * whether a cell or another rectangle lies inside. Bounds are half-open: columns X to X+Width-1
 * and rows Y to Y+Height-1 belong to the area.
 */
using BelneVo.Flibustiers.Common.GD;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class KingdomArea : IExtensible
    {
        private IExtension _extensionData;

        public KingdomArea()
        {
        }

        public KingdomArea(KingdomLocation location, int width, int height)
        {
            X = location.X;
            Y = location.Y;
            Width = width;
            Height = height;

            // Shrinks the size so the last column stays below 512 and the last row below 1024; for
            // example, X 500 with Width 20 gives Width 12, ending at column 511.
            if (X + Width - 1 >= GDConsts.KingdomMapWidth)
                Width = GDConsts.KingdomMapWidth - X;
            if (Y + Height - 1 >= GDConsts.KingdomMapHeight)
                Height = GDConsts.KingdomMapHeight - Y;
        }

        [ProtoMember(1, IsRequired = true)]
        public int X { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public int Y { get; set; }

        [ProtoMember(3, IsRequired = true)]
        public int Width { get; set; }

        [ProtoMember(4, IsRequired = true)]
        public int Height { get; set; }

        public bool Contains(KingdomLocation location)
        {
            return location != null && Contains(location.X, location.Y);
        }

        public bool Contains(int x, int y)
        {
            return x >= X && x < X + Width && y >= Y && y < Y + Height;
        }

        /// <summary>
        /// Edges may coincide, so an area contains itself; a null area gives false.
        /// </summary>
        public bool Contains(KingdomArea area)
        {
            return area != null
                   && area.X >= X
                   && area.X + area.Width <= X + Width
                   && area.Y >= Y
                   && area.Y + area.Height <= Y + Height;
        }

        public KingdomArea ClipArea()
        {
            int x0, y0, x1, y1;
            // The far corner passed here is one past the last cell, so the clipped size is the
            // difference of the clipped corners; the constructor then trims the size again.
            KingdomLocationEx.ClipLocation(X, Y, out x0, out y0);
            KingdomLocationEx.ClipLocation(X + Width, Y + Height, out x1, out y1);
            return new KingdomArea(new KingdomLocation(x0, y0), x1 - x0, y1 - y0);
        }

        public override string ToString()
        {
            return string.Format("{0}: {1}, {2}: {3}, {4}: {5}, {6}: {7}", "X", X, "Y", Y, "Width", Width, "Height", Height);
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref _extensionData, createIfMissing);
        }
    }
}
