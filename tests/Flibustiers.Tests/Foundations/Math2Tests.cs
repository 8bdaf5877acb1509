using Utils;
using Xunit;

namespace Flibustiers.Tests
{
    public class Math2Tests
    {
        [Fact]
        public void VolumeMappingsFollowTheirRanges()
        {
            // AudioManager turns the 0..1 volume setting into the mixer's level: 1 is the initial
            // level, 0 is -50.
            Assert.Equal(-10f, Math2.Remap(1f, 1f, 0f, -10f, -50f), 3);
            Assert.Equal(-50f, Math2.Remap(0f, 1f, 0f, -10f, -50f), 3);
            Assert.Equal(-30f, Math2.Remap(0.5f, 1f, 0f, -10f, -50f), 3);

            // A sound beyond its range is silent and one inside its near range is at full volume.
            Assert.Equal(0f, Math2.Remap01(120f, 100f, 10f), 3);
            Assert.Equal(1f, Math2.Remap01(5f, 100f, 10f), 3);
            Assert.Equal(0.5f, Math2.Remap01(55f, 100f, 10f), 3);
        }
    }
}
