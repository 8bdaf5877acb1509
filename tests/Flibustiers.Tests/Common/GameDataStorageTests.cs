/*
 * Builds one small set of game tables and checks that GameDataStorage loads it and answers lookups
 * from it, then that the storage refuses a building whose levels skip a number. MakeData is public
 * and static because HeroManagerExTests and RequirementsManagerTests build their storage from the
 * same tables. Their expected numbers therefore depend on the costs, times and requirements set
 * here. Every call returns a new TestDataLoader, so rows one test adds never reach another test.
 */
using System;
using System.Collections.Generic;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.GD;
using Xunit;

namespace Flibustiers.Tests
{
    public class GameDataStorageTests
    {
        /// <summary>
        /// Returns a fresh loader on each call, so a test may add rows to it, as
        /// RejectsBuildingLevelsWithAGap does, without touching other tests.
        /// </summary>
        public static TestDataLoader MakeData()
        {
            var data = new TestDataLoader();
            // Citadel gets levels 1 and 2. The second argument of Level is what
            // GetDescriptorForBuilding later reports as TimeInSecs, 20 for level 2, and
            // GetMaxLevel answers 2, the highest level added.
            data.Buildings.Add(TestDataLoader.BuildingWithLevels(BuildingType.Citadel, BuildingSlotKind.InsideCitadel,
                TestDataLoader.Level(1, 10, 1, 0),
                TestDataLoader.Level(2, 20, 2, 0)));
            // Workshop level 1 costs 100 food and needs Citadel level 2. RequirementsManagerTests
            // relies on both of these to make its building checks fail and then pass.
            data.Buildings.Add(TestDataLoader.BuildingWithLevels(BuildingType.Workshop, BuildingSlotKind.OusideCitadel,
                TestDataLoader.Level(1, 100, 5, 0, TestDataLoader.Resource(ItemIds.Food.Str, 100), TestDataLoader.Building(BuildingType.Citadel, 2))));
            data.Buildings.Add(TestDataLoader.BuildingWithLevels(BuildingType.StoreHouse, BuildingSlotKind.OusideCitadel,
                TestDataLoader.Level(1, 10, 1, 1000),
                TestDataLoader.Level(2, 20, 2, 2500)));

            // Drill level 1 takes 60 seconds and 7 gold and needs research Basics at level 2;
            // RequirementsManagerTests checks each of these numbers.
            var research = new ResearchDescriptor { ResearchId = "Drill", MaxLevel = 1 };
            var researchLevel = new ResearchLevelDescriptor { Level = 1, TimeInSecs = 60, Gold = 7 };
            researchLevel.Requirements.Add(TestDataLoader.Research("Basics", 2));
            researchLevel.Boosts.Add(new SimpleBoostValue { Kind = BoostKind.MonsterAttackLevelValue, Value = 1 });
            research.Levels.Add(researchLevel);
            data.Researches.Add(research);

            // Infantry costs 2 gold, 10 seconds and 10 food per unit, and RequirementsManagerTests
            // multiplies these by the troop count.
            var infantry = new CombatUnitDescriptor { UnitType = new CombatUnitType(CombatUnitKind.Infantry, "Infantry1"), Gold = 2, TimeInSecs = 10, Speed = 5 };
            infantry.Requirements = new List<Requirement> { TestDataLoader.Resource(ItemIds.Food.Str, 10) };
            data.Units.Add(infantry);

            // GetMonsterKindStr resolves kind id 3 to Kraken, and the hit counts in
            // HeroManagerExTests are checked against this HitEnergy of 3.
            data.Monsters.Add(new MonsterDescriptor { MonsterKindId = 3, MonsterKind = "Kraken", Level = 1, HitEnergy = 3 });
            // Fury needs talent Calm at level 1, the requirement that TalentNeedsItsTalent expects
            // to fail until Calm is set.
            data.Talents.Add(new HeroTalentDescriptor { TalentId = "Fury", Requirements = new List<Requirement> { TestDataLoader.Talent("Calm", 1) } });
            data.VipLevels.Add(new VipLevelDescriptor { Level = 1, Points = 100 });
            data.Boosters.Add(new BoosterDescriptor { Id = "Booster1" });
            data.YieldPlaces.Add(new YieldPlaceDescriptor { Resource = ItemIds.Food.Str, Tier = 2, AmountPerArea = 40 });
            data.HallKinds.Add(new AllianceHallKindDescriptor { Id = 4 });
            var modificators = new UnitKindModificatorsDescriptor { UnitKind = CombatUnitKind.Infantry };
            // Only Infantry's modifier against Archers is given, 20, yet the storage answers
            // Archers' vulnerabilities with the same pair turned around.
            modificators.Modificators.Add(new UnitKindModificator { Kind = CombatUnitKind.Archers, Modificator = 20 });
            data.UnitKindModificators.Add(modificators);
            // Only ChiefRole gets a permissions row, allowing DismissMember.
            data.Roles.Add(new AllianceRolePermissions { MemberRole = (int)AllianceMemberRole.ChiefRole, AllowedAction = new[] { (int)AllianceManagementActionType.DismissMember } });
            // Consts are stored as strings, and GetGameConsts returns "6" parsed as the int 6.
            data.Consts.Add(new GeneralConstDescriptor { Key = "InactiveCityLevel", Value = "6" });
            return data;
        }

        [Fact]
        public void LoadsEveryTableAndServesLookups()
        {
            var gd = new GameDataStorage(MakeData());

            Assert.Equal(20UL, gd.GetDescriptorForBuilding(BuildingType.Citadel, 2).TimeInSecs);
            Assert.Equal(2, gd.GetMaxLevel(BuildingType.Citadel));
            Assert.Equal(BuildingSlotKind.OusideCitadel, gd.GetSlotKind(BuildingType.Workshop));
            Assert.Equal(7UL, gd.GetDescriptorForResearch("Drill", 1).Gold);
            Assert.Equal(2UL, gd.GetDescriptorForCombatUnit(new CombatUnitType(CombatUnitKind.Infantry, "Infantry1")).Gold);
            Assert.Equal("Kraken", gd.GetMonsterKindStr(3));
            Assert.Equal("Fury", gd.GetDescriptorForTalent("Fury").TalentId);
            Assert.Equal(100UL, gd.GetVipDescriptorByLevel(1).Points);
            Assert.Equal("Booster1", gd.GetBooster("Booster1").Id);
            // The lookup asks by ItemKind.Food while the descriptor was stored under the food item
            // id string, so the storage maps one to the other; exactly one place matches.
            Assert.Equal(40, Assert.Single(gd.GetYieldPlaceDescriptors(ItemKind.Food)).AmountPerArea);
            Assert.Equal(20, gd.GetUnitVsUnitModificator(CombatUnitKind.Infantry, CombatUnitKind.Archers));
            // Archers have no modificator row of their own, so this single -20 comes from
            // Infantry's +20 against Archers with its sign flipped.
            Assert.Equal(-20, Assert.Single(gd.GetUnitVulnerabilities(CombatUnitKind.Archers).Modificators).Modificator);
            Assert.True(gd.CheckIfRoleHasRightsToPerformAction(new List<AllianceMemberRole> { AllianceMemberRole.ChiefRole }, AllianceManagementActionType.DismissMember));
            // NoRole has no permissions row, so the check is false.
            Assert.False(gd.CheckIfRoleHasRightsToPerformAction(new List<AllianceMemberRole> { AllianceMemberRole.NoRole }, AllianceManagementActionType.DismissMember));
            Assert.Equal(6, gd.GetGameConsts().InactiveCityLevel);
        }

        [Fact]
        public void RejectsBuildingLevelsWithAGap()
        {
            var data = MakeData();
            // Levels 1 and 3 with no level 2 form a gap, and the constructor throws
            // ApplicationException instead of storing the building.
            data.Buildings.Add(TestDataLoader.BuildingWithLevels(BuildingType.Farm, BuildingSlotKind.OusideCitadel,
                TestDataLoader.Level(1, 1, 1, 0),
                TestDataLoader.Level(3, 1, 1, 0)));

            Assert.Throws<ApplicationException>(() => new GameDataStorage(data));
        }
    }
}
