using BelneVo.Flibustiers.Common.Api;
using ProtoBuf;
using System.IO;
using Xunit;

namespace Flibustiers.Tests
{
    public class ProtobufRoundTripTests
    {
        [Fact]
        public void MessageSurvivesProtobufRoundTrip()
        {
            var entry = new HelpEntry { Item = "ships", Parent = "fleet", Icon = "icon", IsArticle = true };
            entry.Links.Add("link");
            var stream = new MemoryStream();
            Serializer.Serialize(stream, entry);
            stream.Position = 0;
            var copy = Serializer.Deserialize<HelpEntry>(stream);
            Assert.Equal("ships", copy.Item);
            Assert.Equal(new[] { "link" }, copy.Links);
            Assert.True(copy.IsArticle);
        }
    }
}
