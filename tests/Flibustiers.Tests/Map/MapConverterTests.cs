using Map.Converters;
using Xunit;

namespace Flibustiers.Tests
{
    public class MapConverterTests
    {
        /// <summary>
        /// A multi-cell map object lists its cells as offsets from its root. On the offset-column
        /// hex grid a step from an odd column into an even one lands one row lower, and the root
        /// cell is always among the object's cells.
        /// </summary>
        [Fact]
        public void ObjectCellsFollowTheOffsetColumnHexRule()
        {
            var fromOdd = MapConverter.GetPositions(new Point(3, 5), new[] { new Point(0, 0), new Point(1, 0) });
            Assert.Equal(new[] { new Point(3, 5), new Point(4, 6) }, fromOdd);

            var fromEven = MapConverter.GetPositions(new Point(4, 5), new[] { new Point(1, 0) });
            Assert.Equal(new[] { new Point(5, 5), new Point(4, 5) }, fromEven);
        }
    }
}
