/*
 * Checks that ValidateHeroOnMonsterAttackPrerequisites passes a hero who is at home, has a free
 * march slot and may attack the monster's level. Otherwise it reports every failed prerequisite,
 * not just the first one. The local Hero is both IHeroInfo and IHeroManager and returns itself as
 * HeroInfo, so the validator sees InMarch as soon as the test sets it.
 */
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.HeroSystem;
using BelneVo.Flibustiers.Common.RequirementsSystem.MarchRequirements;
using Xunit;

namespace Flibustiers.Tests
{
    public class MarchPrerequisitesValidatorTests
    {
        private class Hero : IHeroInfo, IHeroManager
        {
            public HeroNameInfo NameInfo => null;
            public uint Level => 1;
            public HeroSkinInfo SkinInfo => null;
            public MarchId InMarch { get; set; }
            public IHeroInfo HeroInfo => this;
        }

        [Fact]
        public void HeroMayAttackAMonsterOnlyWithASlotTheLevelAndAtHome()
        {
            var boosts = new TestBoosts();
            boosts.Values[BoostKind.MarchesNumberValue] = 2;
            boosts.Values[BoostKind.MonsterAttackLevelValue] = 5;
            var hero = new Hero();
            var monster = new KingdomCellObjectRpc { ObjectLevel = 5 };

            // Monster level 5 equals the MonsterAttackLevelValue boost of 5, and the last
            // argument, 1, is below the MarchesNumberValue of 2, so every check passes.
            Assert.True(MarchPrerequisitesValidator.ValidateHeroOnMonsterAttackPrerequisites(monster, hero, boosts, 1).Result);

            monster.ObjectLevel = 6;
            hero.InMarch = new MarchId { Id = new ProtoGuid(), UserId = new UserId { Id = 1 } };
            // Level 6 is above 5, the argument 2 reaches the march limit, and InMarch is now set;
            // all three failures come back in the order capacity, level, away.
            var result = MarchPrerequisitesValidator.ValidateHeroOnMonsterAttackPrerequisites(monster, hero, boosts, 2);

            Assert.False(result.Result);
            Assert.Equal(new[] { FailedMarchPrerequisitesId.MarchCapacityReached, FailedMarchPrerequisitesId.MonsterLevelTooHigh, FailedMarchPrerequisitesId.HeroAway },
                result.FailedPrerequisitesID);
        }
    }
}
