/*
 * Checks how many hits GetMaxAmountOfHitsByType allows against the Kraken from
 * GameDataStorageTests.MakeData, whose HitEnergy is 3, for a given amount of energy and attack
 * type. With 7 energy a usual attack allows 1 hit and a serial attack allows 2. With 5 energy the
 * serial attack allows 0, and with 2 energy the usual attack allows 0.
 */
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.GD;
using BelneVo.Flibustiers.Common.HeroSystem;
using BelneVo.Shared;
using Xunit;

namespace Flibustiers.Tests
{
    public class HeroManagerExTests
    {
        private class Hero : IHeroManager
        {
            /// <summary>
            /// Returns a new HeroInfo on every read; this stub holds no state of its own.
            /// </summary>
            public IHeroInfo HeroInfo => new HeroInfo();
        }

        [Fact]
        public void HitsFollowEnergyAndAttackKind()
        {
            var gd = new GameDataStorage(GameDataStorageTests.MakeData());
            var inventory = new TestInventory();
            var boosts = new TestBoosts();
            var hero = new Hero();
            var now = new LocalTicks(0);

            inventory.Items[ItemIds.Energy.Str] = 7;
            // The arguments 3 and 1 equal the Kraken's MonsterKindId and Level in MakeData.
            Assert.Equal(1, hero.GetMaxAmountOfHitsByType(HeroAttackType.UsualAttack, boosts, inventory, gd, 3, 1, now));
            Assert.Equal(2, hero.GetMaxAmountOfHitsByType(HeroAttackType.SerialAttack, boosts, inventory, gd, 3, 1, now));

            inventory.Items[ItemIds.Energy.Str] = 5;
            Assert.Equal(0, hero.GetMaxAmountOfHitsByType(HeroAttackType.SerialAttack, boosts, inventory, gd, 3, 1, now));
            inventory.Items[ItemIds.Energy.Str] = 2;
            Assert.Equal(0, hero.GetMaxAmountOfHitsByType(HeroAttackType.UsualAttack, boosts, inventory, gd, 3, 1, now));
        }
    }
}
