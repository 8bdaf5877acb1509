/*
 * Round-trips two kingdom cells through KingdomObjectCompressor and KingdomObjectDecompressor. The
 * compressor gathers alliance ids into one shared table in its Result, and the packed cells carry
 * numbers that are resolved through that table. A cell with no alliance gets -1. A decompressor
 * built from the same Result restores the ids, the owner and the shield flag passed to Compress,
 * and returns null for an empty cell.
 */
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.KingdomObjectsEx;
using Xunit;

namespace Flibustiers.Tests
{
    public class KingdomObjectCompressionTests
    {
        [Fact]
        public void CellsSurviveCompressionWithASharedAllianceTable()
        {
            var red = new AllianceId { KingdomId = 1, Id = 7 };
            var city = new KingdomCellObject
            {
                ObjectType = (int)KingdomCellObjectType.UserCity,
                ObjectLevel = 12,
                CityName = "Tortuga",
                CityAllianceId = red,
            };
            var march = new MarchId { Id = new ProtoGuid(), UserId = new UserId { Id = 5 } };
            var deposit = new KingdomCellObject
            {
                ObjectType = (int)KingdomCellObjectType.ResourceGenerator,
                GeneratorKind = (int)KingdomCellGeneratorType.IronGenerator,
                ObjectLevel = 3,
                MarchId = march,
                MarchAllianceId = new AllianceId { KingdomId = 1, Id = 7 },
            };
            var compressor = new KingdomObjectCompressor();
            var owner = new UserId { Id = 9 };

            // The owner and true are passed only for the city; after decompression they come back
            // as CityOwnerId and ShouldShowCityShield.
            var packedCity = compressor.Compress(city, owner, true, false, null);
            var packedDeposit = compressor.Compress(deposit, null, false, false, null);

            // The deposit's MarchAllianceId is a separate object with red's KingdomId and Id, yet
            // the table holds one entry, so ids are matched by value.
            Assert.Single(compressor.Result.AllianceIds);
            // The city has no march alliance, which is encoded as -1.
            Assert.Equal(-1, packedCity.MarchAllianceId);
            // Both alliances equal red, so they get the same table number.
            Assert.Equal(packedCity.CityAllianceId, packedDeposit.MarchAllianceId);

            var decompressor = new KingdomObjectDecompressor(compressor.Result);
            var cityBack = decompressor.Decompress(packedCity);
            var depositBack = decompressor.Decompress(packedDeposit);

            Assert.Equal("Tortuga", cityBack.CityName);
            Assert.Equal(12, cityBack.ObjectLevel);
            Assert.Equal(red, cityBack.CityAllianceId);
            Assert.Equal(owner, cityBack.CityOwnerId);
            Assert.True(cityBack.ShouldShowCityShield);
            Assert.Null(cityBack.MarchId);
            Assert.Equal(march, depositBack.MarchId);
            Assert.Equal(red, depositBack.MarchAllianceId);
            Assert.Null(depositBack.CityAllianceId);
            // An empty cell decompresses to null.
            Assert.Null(decompressor.Decompress(new CompressedKingdomCellObject { ObjectType = (int)KingdomCellObjectType.EmptyKingdomCell }));
        }
    }
}
