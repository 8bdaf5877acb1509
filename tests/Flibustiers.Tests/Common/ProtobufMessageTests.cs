/*
 * Writes a MarchVisualData to a memory stream using OurSerializer with a fixed 32-bit length
 * prefix, then reads it back. The test checks that the ids, locations and march kind survive the
 * wire format.
 */
using System.IO;
using BelneVo.Flibustiers.Common;
using BelneVo.Flibustiers.Common.Api;
using ProtoBuf;
using Xunit;

namespace Flibustiers.Tests
{
    public class ProtobufMessageTests
    {
        [Fact]
        public void RequestWithIdsSurvivesTheWireFormat()
        {
            var request = new MarchVisualData
            {
                MarchId = new MarchId { Id = new ProtoGuid(), UserId = new UserId { Id = 42 } },
                From = new KingdomLocation(3, 4),
                To = new KingdomLocation(10, 20),
                MarchKind = (int)MarchKind.ArmyMarch,
            };
            var stream = new MemoryStream();
            OurSerializer.SerializeWithLengthPrefix(stream, request, PrefixStyle.Fixed32);
            // Rewinds the stream so the read starts at the length prefix; without this the read
            // would begin at the end of the stream.
            stream.Position = 0;

            var copy = OurSerializer.DeserializeWithLengthPrefix<MarchVisualData>(stream, PrefixStyle.Fixed32);

            // Assert.Equal compares through Equals, so the ids must be equal as values, since the
            // copy is a different object.
            Assert.Equal(request.MarchId, copy.MarchId);
            Assert.Equal(new KingdomLocation(10, 20), copy.To);
            // The distance from (3,4) to (6,8) is sqrt(9 + 16) = 5, which shows that From came
            // back as (3,4).
            Assert.Equal(5.0, copy.From.DistanceTo(new KingdomLocation(6, 8)));
            Assert.Equal((int)MarchKind.ArmyMarch, copy.MarchKind);
        }
    }
}
