/*
 * Checks three common services. GameConstsProvider.Construct turns string-valued const rows into
 * typed properties and falls back to defaults for keys that are not given. BiomesManager reports
 * which biome rectangles contain a point, and TimeSource starts at the ticks it is given and can
 * be moved with Set.
 */
using System;
using System.Collections.Generic;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.GD;
using BelneVo.Flibustiers.Common.ResourceSystem;
using BelneVo.Shared;
using Xunit;

namespace Flibustiers.Tests
{
    public class GameSettingsTests
    {
        [Fact]
        public void ConstsAreParsedWithTheirFallbacks()
        {
            // The value "{22:00,6:30}" becomes a pair of TimeSpans, "[100:200]" a KingdomLocation
            // and "1.5" a double. NumberOfSpecialOffers has no row here and comes back as its
            // fallback, 1.
            var consts = GameConstsProvider.Construct(new List<GeneralConstDescriptor>
            {
                new GeneralConstDescriptor { Key = "NightTimeBounds", Value = "{22:00,6:30}" },
                new GeneralConstDescriptor { Key = "NpcCitadel", Value = "[100:200]" },
                new GeneralConstDescriptor { Key = "ComeBackBaitCooldowns", Value = "{1,3,x}" },
                new GeneralConstDescriptor { Key = "AllianceHallTradeConvoySpeed", Value = "1.5" },
            });

            Assert.Equal(TimeSpan.FromHours(22), consts.NightTimeBounds.Key);
            Assert.Equal(new TimeSpan(6, 30, 0), consts.NightTimeBounds.Value);
            Assert.Equal(new KingdomLocation(100, 200), consts.NpcCitadelLocation);
            // With "{1,3,x}" supplied, the cooldown list comes back null rather than as a list
            // holding 1 and 3.
            Assert.Null(consts.ComeBackBaitsCooldownsInDays);
            Assert.Equal(1.5, consts.AllianceHallTradeConvoySpeed);
            Assert.Equal(1, consts.NumberOfSpecialOffers);
        }

        [Fact]
        public void BiomesContainingAPointAreListed()
        {
            var biomes = new BiomesManager(new List<BiomeDescriptor>
            {
                new BiomeDescriptor { ZoneId = (BiomeZoneEnum)1, TopLeftPointX = 0, TopLeftPointY = 0, BottomRightPointX = 10, BottomRightPointY = 10 },
                new BiomeDescriptor { ZoneId = (BiomeZoneEnum)2, TopLeftPointX = 10, TopLeftPointY = 10, BottomRightPointX = 20, BottomRightPointY = 20 },
            });

            // The point (10,10) is zone 1's bottom-right corner and zone 2's top-left corner, so
            // edges count as inside on both sides; zones come back in the order they were listed.
            Assert.Equal(new[] { 1, 2 }, biomes.GetBiomesOfLocation(10, 10));
            // The point (15,20) lies on zone 2's bottom edge, which counts as inside, and falls
            // outside zone 1.
            Assert.Equal(new[] { 2 }, biomes.GetBiomesOfLocation(15, 20));
            Assert.Empty(biomes.GetBiomesOfLocation(21, 5));
        }

        [Fact]
        public void ClockStartsAtTheGivenTicksAndCanBeSet()
        {
            var start = new DateTime(2020, 1, 1, 0, 0, 0, DateTimeKind.Utc).Ticks;
            var clock = new TimeSource(start);
            // Now is checked to lie within one minute after the start ticks rather than to equal
            // them.
            Assert.InRange(clock.Now.Ticks - start, 0, TimeSpan.TicksPerMinute);

            // Set moves the clock to one hour after the start, and Now must then lie within 60
            // seconds after that point.
            var later = new LocalTicks(start).AddSeconds(3600);
            clock.Set(later);
            Assert.InRange(clock.Now.Subtract(later).TotalSeconds, 0, 60);
        }
    }
}
