/*
 * Checks how a boosts bag totals one boost kind over several providers. Values go in through the
 * protected add path, and totals are read with and without the second flag. Then one provider's
 * value is replaced, another is zeroed, and the remaining total is used in a decrease.
 */
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.GD;
using BelneVo.Flibustiers.Common.ResourceSystem;
using Xunit;

namespace Flibustiers.Tests
{
    public class BoostsBagTests
    {
        private class Bag : BoostsBagBase
        {
            private readonly IGameDataStorage _gd;
            private readonly bool _applyHeroBoosts;

            public Bag(IGameDataStorage gd, bool applyHeroBoosts)
            {
                _gd = gd;
                _applyHeroBoosts = applyHeroBoosts;
            }

            protected override IGameDataStorage GameDataStorage => _gd;
            protected override bool ApplyHeroBoosts => _applyHeroBoosts;

            /// <summary>
            /// AddInternal replaces a provider's earlier value rather than adding to it, as the
            /// academy steps from 100 to 20 show.
            /// </summary>
            public void Set(BoostProviderId provider, BoostKind kind, ulong value) => AddInternal(new BoostWithProvider(provider, kind), value, out _);
        }

        [Fact]
        public void TotalsFollowEachProvidersShare()
        {
            var data = GameDataStorageTests.MakeData();
            data.HeroReliableBoosts.Add(BoostKind.TrainSpeedPercent);
            var gd = new GameDataStorage(data);
            var bag = new Bag(gd, false);
            var academy = new BoostProviderId(BuildingType.Academy, 2);
            var research = new BoostProviderId(new ResearchWithLevel("Drill", 1));
            var talent = new BoostProviderId(new HeroTalentWithLevel { TalentId = "Fury", Level = 1 });

            bag.Set(academy, BoostKind.TrainSpeedPercent, 100);
            bag.Set(research, BoostKind.TrainSpeedPercent, 50);
            bag.Set(talent, BoostKind.TrainSpeedPercent, 30);
            // Without the flag, academy and research give 100 + 50 = 150; with it, the talent's 30
            // is counted too, giving 180.
            Assert.Equal(150UL, bag.GetCurrentValue(BoostKind.TrainSpeedPercent));
            Assert.Equal(180UL, bag.GetCurrentValue(BoostKind.TrainSpeedPercent, true));

            bag.Set(academy, BoostKind.TrainSpeedPercent, 20);
            // Academy now gives 20, so the total is 20 + 50 = 70, and all three providers are
            // still listed.
            Assert.Equal(70UL, bag.GetCurrentValue(BoostKind.TrainSpeedPercent));
            Assert.Equal(3, bag.GetCurrentValueEx(BoostKind.TrainSpeedPercent, true).Count);

            bag.Set(research, BoostKind.TrainSpeedPercent, 0);
            // With research zeroed only academy's 20 remains, and the test expects 1020 to
            // decrease to 1000.
            Assert.Equal(20UL, bag.GetCurrentValue(BoostKind.TrainSpeedPercent));
            Assert.Equal(1000UL, bag.DecreaseByPercent(1020, BoostKind.TrainSpeedPercent));
        }
    }
}
