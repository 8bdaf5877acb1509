/*
 * Treats a flat bit array as a width-by-height grid of flags stored row by row, so cell (x,y) is
 * bit y*width+x.
 */
using Map.Objects;
using Utils.Collections;

namespace Map.Objects
{
    public class BitArea
    {
        private readonly int _width;
        private readonly int _height;
        private readonly BitArray _array;

        public BitArea(int width, int height, BitArray array)
        {
            _width = width;
            _height = height;
            _array = array;
        }

        /// <summary>
        /// The indexer does no bounds check. With width 4, cell (1,2) is bit 9; a negative or
        /// too-large x wraps into a neighbouring row instead of failing. Contains tests the range.
        /// </summary>
        public bool this [int x, int y]
        {
            get { return _array[y * _width + x]; }
            set
            {
                _array[y * _width + x] = value;
            }
        }

        public int Width
        {
            get { return _width; }
        }

        public int Height
        {
            get { return _height; }
        }

        /// <summary>
        /// Returns the same array the grid reads and writes, so changes made through it show up in
        /// the indexer.
        /// </summary>
        public BitArray Array
        {
            get { return _array; }
        }

        public bool Contains(Point point)
        {
            return point.x >= 0 &&
                   point.y >= 0 &&
                   point.x < Width &&
                   point.y < Height;
        }
    }
}
