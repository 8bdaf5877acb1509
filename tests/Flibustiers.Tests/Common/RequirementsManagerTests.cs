/*
 * Exercises RequirementsManager over fake inventory, city, army, research, talents and boosts,
 * with game data from GameDataStorageTests.MakeData. Each test adjusts the fakes, calls a Validate
 * method and reads the result's failed requirements, prices, times and flags. xUnit creates the
 * class anew for each test, so the fields start fresh per test but carry over between the steps
 * within one test. Make builds a new manager and a new GameDataStorage every time it is called.
 */
using System.Collections.Generic;
using System.Linq;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.GD;
using BelneVo.Flibustiers.Common.RequirementsSystem;
using BelneVo.Shared;
using Xunit;

namespace Flibustiers.Tests
{
    public class RequirementsManagerTests
    {
        private readonly TestDataLoader _data = GameDataStorageTests.MakeData();
        private readonly TestInventory _inventory = new TestInventory();
        private readonly TestCity _city = new TestCity(2);
        private readonly TestArmy _army = new TestArmy();
        private readonly TestResearch _research = new TestResearch();
        private readonly TestTalents _talents = new TestTalents();
        private readonly TestBoosts _boosts = new TestBoosts();
        private static readonly LocalTicks Now = new LocalTicks(0);

        private RequirementsManager Make()
        {
            return new RequirementsManager(_inventory, _city, _army, _research, new GameDataStorage(_data), _boosts, _talents);
        }

        [Fact]
        public void BuildingNeedsItsBuildingResourcesAndAFreeBuilder()
        {
            _city.Put(0, BuildingType.Citadel, 1);
            // Cell 1 holds Citadel level 2 in the Upgrading state. The level still counts, because
            // no BuildingRequirement fails, but BuildQueueIsEmptyRequirement does fail.
            _city.Put(1, BuildingType.Citadel, 2, BuildingCellState.Upgrading);
            // 50 food falls short of the Workshop's 100.
            _inventory.Items[ItemIds.Food.Str] = 50;
            _inventory.Items[ItemIds.Gold.Str] = 100;

            var result = Make().ValidateBuildingRequirements(BuildingType.Workshop, 1, Now);

            Assert.Contains(result.FailedRequirements, r => r is InventoryItemRequirement);
            Assert.Contains(result.FailedRequirements, r => r is BuildQueueIsEmptyRequirement);
            Assert.DoesNotContain(result.FailedRequirements, r => r is BuildingRequirement);
            // The resource price is the full cost of 100 food, not the 50 that is missing.
            Assert.Equal(100UL, result.ResourcePrice.Items.Single().Count);
            // Gold stays at 100 in both halves. This flag is true while food and the builder are
            // what is missing, and false once the missing thing is a building level.
            Assert.True(result.AreGoldRequirementsSatisfied);

            // Overwriting cell 1 with a level 1 Citadel, put without a state, makes the builder
            // check pass and leaves no Citadel at level 2.
            _city.Put(1, BuildingType.Citadel, 1);
            _inventory.Items[ItemIds.Food.Str] = 100;
            result = Make().ValidateBuildingRequirements(BuildingType.Workshop, 1, Now);

            // Only the Citadel level 2 requirement is left unmet.
            var missing = Assert.IsType<BuildingRequirement>(Assert.Single(result.FailedRequirements));
            Assert.Equal(2, missing.Level);
            Assert.False(result.AreGoldRequirementsSatisfied);
        }

        [Fact]
        public void ResearchNeedsItsResearchAndAFreeResearcher()
        {
            _inventory.Items[ItemIds.Gold.Str] = 100;
            // A busy researcher and the missing Basics research both fail.
            _research.ResearcherFree = false;

            var result = Make().ValidateResearchRequirement("Drill", 1, Now);

            Assert.Contains(result.FailedRequirements, r => r is ResearchRequirement);
            Assert.Contains(result.FailedRequirements, r => r is ResearchQueueIsEmptyRequirement);
            Assert.False(result.AreGoldRequirementsSatisfied);
            // This is the 60 seconds set for Drill level 1 in MakeData.
            Assert.Equal(60UL, result.TimeInSecs);

            // Basics at level 2 meets Drill's requirement from MakeData.
            _research.Finished["Basics"] = 2;
            _research.ResearcherFree = true;
            Assert.True(Make().ValidateResearchRequirement("Drill", 1, Now).AreRequirementsSatisfied);
        }

        [Fact]
        public void TrainingHealingAndResurrectionPriceTheTroops()
        {
            var infantry = new CombatUnitType(CombatUnitKind.Infantry, "Infantry1");
            _inventory.Items[ItemIds.Food.Str] = 1000;
            _inventory.Items[ItemIds.Gold.Str] = 1000;
            // Only the training queue is busy, so it is training's single failure.
            _army.TrainQueueEmpty = false;

            // Ten Infantry at 2 gold, 10 seconds and 10 food each come to 20 gold, 100 seconds and
            // 100 food.
            var training = Make().ValidateCombatUnitRequirement(infantry, 10, Now);
            Assert.Equal(20UL, training.GoldPrice);
            Assert.Equal(100UL, training.TimeInSecs);
            Assert.Equal(100UL, training.ResourcePrice.Items.Single().Count);
            Assert.IsType<TroopTrainQueueIsEmptyRequirement>(Assert.Single(training.FailedRequirements));

            var troops = new List<Troop> { new Troop { CombatUnitType = infantry, Amount = 10 } };
            // For the same ten units, healing asks 60 food, 12 gold and 60 seconds, which is 60%
            // of the training figures. It fails only on HeroTrainQueueIsEmptyRequirement once
            // HealQueueEmpty is false.
            _army.HealQueueEmpty = false;
            var healing = Make().ValidateCombatUnitRequirementForHeal(troops, Now);
            Assert.Equal(60UL, healing.ResourcePrice.Items.Single().Count);
            Assert.Equal(12UL, healing.GoldPrice);
            Assert.Equal(60UL, healing.TimeInSecs);
            Assert.IsType<HeroTrainQueueIsEmptyRequirement>(Assert.Single(healing.FailedRequirements));

            // Resurrection costs the same 60 food and takes no time. It is satisfied even though
            // both queue flags are still false.
            var resurrection = Make().ValidateCombatUnitRequirementForResurrect(troops, Now);
            Assert.Equal(60UL, resurrection.ResourcePrice.Items.Single().Count);
            Assert.Equal(0UL, resurrection.TimeInSecs);
            Assert.True(resurrection.AreRequirementsSatisfied);
        }

        [Fact]
        public void TalentNeedsItsTalent()
        {
            var result = Make().ValidateTalentRequirements("Fury", Now);
            // With no Calm level set, the single failure names Calm.
            Assert.Equal("Calm", Assert.IsType<TalentRequirement>(Assert.Single(result.FailedRequirements)).TalentId);

            _talents.Levels["Calm"] = 1;
            Assert.True(Make().ValidateTalentRequirements("Fury", Now).AreRequirementsSatisfied);
        }
    }
}
