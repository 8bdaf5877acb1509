/*
 * Supplies in-memory fakes for the game rules under test. TestDataLoader holds public lists that
 * tests fill and hands them back from its load methods, with every other table returned as a new
 * empty list; static helpers build requirements and building levels. The inventory, boost, army,
 * research and talent fakes answer from dictionaries or public flags, with zero for unknown keys,
 * and TestCity lets a test place buildings straight into a city's cells.
 */
using System.Collections.Generic;
using System.Linq;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.GD;
using BelneVo.Flibustiers.Common.PushNotifications;
using BelneVo.Flibustiers.Common.ResearchSystem;
using BelneVo.Flibustiers.Common.ResourceSystem;
using BelneVo.Shared;

namespace Flibustiers.Tests
{
    /// <summary>
    /// Game data made by the tests: a loader whose tables start empty, plus the managers the rules ask.
    /// </summary>
    public class TestDataLoader : IExternalDataLoader
    {
        /// <summary>
        /// Each table is a public mutable list that the matching load method returns as the same
        /// instance, so entries a test adds show up in what the loader hands out.
        /// </summary>
        public List<BuildingDescriptor> Buildings = new List<BuildingDescriptor>();
        public List<ResearchDescriptor> Researches = new List<ResearchDescriptor>();
        public List<CombatUnitDescriptor> Units = new List<CombatUnitDescriptor>();
        public List<MonsterDescriptor> Monsters = new List<MonsterDescriptor>();
        public List<HeroTalentDescriptor> Talents = new List<HeroTalentDescriptor>();
        public List<GeneralConstDescriptor> Consts = new List<GeneralConstDescriptor>();
        public List<BiomeDescriptor> Biomes = new List<BiomeDescriptor>();
        public List<VipLevelDescriptor> VipLevels = new List<VipLevelDescriptor>();
        public List<BoosterDescriptor> Boosters = new List<BoosterDescriptor>();
        public List<YieldPlaceDescriptor> YieldPlaces = new List<YieldPlaceDescriptor>();
        public List<AllianceHallKindDescriptor> HallKinds = new List<AllianceHallKindDescriptor>();
        public List<UnitKindModificatorsDescriptor> UnitKindModificators = new List<UnitKindModificatorsDescriptor>();
        public List<AllianceRolePermissions> Roles = new List<AllianceRolePermissions>();
        public List<BoostKind> HeroReliableBoosts = new List<BoostKind>();
        public List<ShopItemDescriptor> ShopItems = new List<ShopItemDescriptor>();

        public List<BuildingDescriptor> LoadLevelRequirements() => Buildings;
        public List<ResearchDescriptor> LoadResearchRequirements() => Researches;
        public List<CombatUnitDescriptor> LoadCombatUnitRequirements() => Units;
        /// <summary>
        /// Tables with no field get a fresh empty list on each call, so anything added to a
        /// returned list is not seen by the next call.
        /// </summary>
        public List<HeroLevelDescriptor> LoadHeroDescriptor() => new List<HeroLevelDescriptor>();
        public List<MonsterDescriptor> LoadMonsterDescriptors() => Monsters;
        public List<QuestDescriptor> LoadQuestsDescriptors() => new List<QuestDescriptor>();
        public List<GemDescriptor> LoadGemsDescriptors() => new List<GemDescriptor>();
        public List<HeroTalentDescriptor> LoadHeroTalentsDescriptors() => Talents;
        public List<MaterialDescriptor> LoadMaterialDescriptors() => new List<MaterialDescriptor>();
        public List<YieldPlaceDescriptor> LoadYieldPlaceDescriptors() => YieldPlaces;
        public List<CraftRecipeDescriptor> LoadCraftRecipeDescriptors() => new List<CraftRecipeDescriptor>();
        public List<EquipmentDescriptor> LoadEquipmentDescriptors() => new List<EquipmentDescriptor>();
        public List<SetDescriptor> LoadEquipmentSetsDescriptors() => new List<SetDescriptor>();
        public List<VipLevelDescriptor> LoadVipLevelsDescriptors() => VipLevels;
        public List<UnitKindModificatorsDescriptor> LoadUnitKindModificatorDescriptors() => UnitKindModificators;
        public List<ShopItemDescriptor> LoadShopItemsDescriptors() => ShopItems;
        public List<BoosterDescriptor> LoadBoostItemsDescriptors() => Boosters;
        public List<LootContainerDescriptor> LoadLootContainers() => new List<LootContainerDescriptor>();
        public List<AllianceRolePermissions> LoadAllianceRoles() => Roles;
        /// <summary>
        /// BoostsBagTests fills this list before constructing GameDataStorage from the loader.
        /// </summary>
        public List<BoostKind> LoadHeroReliableBoosts() => HeroReliableBoosts;
        public List<GeneralConstDescriptor> LoadGameConsts() => Consts;
        public List<HelpEntry> LoadHelpEnties() => new List<HelpEntry>();
        public List<AllianceHallKindDescriptor> LoadAHDescriptors() => HallKinds;
        public List<RuinsChars> LoadRuinChars() => new List<RuinsChars>();
        public List<SatelliteEventDescriptor> LoadSatelliteEventDescriptors() => new List<SatelliteEventDescriptor>();
        public List<TierPriceData> LoadStorePrices() => new List<TierPriceData>();
        public List<SimpleBoostValue> LoadPredefinedBoosts() => new List<SimpleBoostValue>();
        public List<HealingBonusData> LoadHealingBonuses() => new List<HealingBonusData>();
        public List<BiomeDescriptor> LoadBiomeDescriptors() => Biomes;
        public List<ChestSpinChars> LoadChestSpinChars() => new List<ChestSpinChars>();
        public List<SatelliteDescriptor> LoadSatelliteDescriptors() => new List<SatelliteDescriptor>();
        public List<AllianceActionPoint> LoadAllianceActionPoints() => new List<AllianceActionPoint>();
        public List<BuildingType> LoadBuildingPriorities() => new List<BuildingType>();
        public List<PushNotificationCategoryData> LoadPushCategories() => new List<PushNotificationCategoryData>();
        public List<CvCFinalReward> LoadCvCFinalRewards() => new List<CvCFinalReward>();
        public List<ReferralReward> LoadReferralRewards() => new List<ReferralReward>();

        /// <summary>
        /// Each requirement helper sets RequirementType plus the one payload field matching it,
        /// leaving the other fields at their defaults.
        /// </summary>
        public static Requirement Resource(string itemId, ulong count) =>
            new Requirement { RequirementType = RequirementType.InventoryRequirement, InventoryId = itemId, InventoryCount = count };

        public static Requirement Building(BuildingType type, int level) =>
            new Requirement { RequirementType = RequirementType.BuildingRequirement, Building = BuildingWithLevel.Create(type, level) };

        public static Requirement Research(string researchId, int level) =>
            new Requirement { RequirementType = RequirementType.ResearchRequirement, ResearchRequirement = new ResearchWithLevel(researchId, level) };

        public static Requirement Talent(string talentId, int level) =>
            new Requirement { RequirementType = RequirementType.HeroTalentRequirements, TalentRequirements = new HeroTalentWithLevel { TalentId = talentId, Level = level } };

        /// <summary>
        /// MaxLevel is taken from the number of levels passed, so giving levels 1, 2 and 3 yields
        /// MaxLevel 3; the levels are appended in the order given, and their Level numbers are not
        /// checked against it.
        /// </summary>
        public static BuildingDescriptor BuildingWithLevels(BuildingType type, BuildingSlotKind slot, params BuildingLevelDescriptor[] levels)
        {
            var descriptor = new BuildingDescriptor { BuildingType = type, Slot = slot, MaxLevel = levels.Length };
            descriptor.Levels.AddRange(levels);
            return descriptor;
        }

        /// <summary>
        /// Builds one level with its build time in seconds, gold cost, resource capacity and any
        /// requirements, appended in argument order.
        /// </summary>
        public static BuildingLevelDescriptor Level(int level, ulong seconds, ulong gold, ulong capacity, params Requirement[] requirements)
        {
            var descriptor = new BuildingLevelDescriptor { Level = level, TimeInSecs = seconds, Gold = gold, ResourceCapacity = capacity };
            descriptor.Requirements.AddRange(requirements);
            return descriptor;
        }
    }

    public class TestInventory : IInventory
    {
        /// <summary>
        /// Item counts are keyed by item id; the ticks argument is ignored, so counts never change
        /// with time.
        /// </summary>
        public readonly Dictionary<string, ulong> Items = new Dictionary<string, ulong>();

        public ulong Get(string itemId, LocalTicks currentTicks) => Items.TryGetValue(itemId, out var count) ? count : 0;

        public InventoryItem GetEx(string itemId, LocalTicks currentTicks) => new InventoryItem(itemId, Get(itemId, currentTicks));

        /// <summary>
        /// Each key is parsed as an ItemId to find its kind; ToList takes the snapshot when the
        /// method is called, so later changes to Items don't alter the result.
        /// </summary>
        public IEnumerable<InventoryItem> GetItemsByKind(ItemKind kind) =>
            Items.Where(x => new ItemId(x.Key).Kind == kind).Select(x => new InventoryItem(x.Key, x.Value)).ToList();
    }

    public class TestBoosts : ISimpleBoostsBag
    {
        public readonly Dictionary<BoostKind, ulong> Values = new Dictionary<BoostKind, ulong>();

        /// <summary>
        /// Unset boost kinds read as 0.
        /// </summary>
        public ulong GetCurrentValue(BoostKind boostKind) => Values.TryGetValue(boostKind, out var value) ? value : 0;
    }

    public class TestArmy : IUserArmyManager
    {
        /// <summary>
        /// Both queues start empty, and a test sets a flag to false to make the matching queue look
        /// busy. The beasts queue is always reported empty.
        /// </summary>
        public bool TrainQueueEmpty = true;
        public bool HealQueueEmpty = true;

        public UserArmyState UserArmy { get; } = new UserArmyState();
        /// <summary>
        /// Each access returns a new, empty ArmyState.
        /// </summary>
        public ArmyState GetTotalConsumingArmy => new ArmyState();
        public bool IsTrainQueueEmpty() => TrainQueueEmpty;
        public bool IsBeastsTrainQueueEmpty() => true;
        public bool IsHealQueueEmpty() => HealQueueEmpty;
    }

    public class TestResearch : IResearchManager
    {
        public readonly Dictionary<string, int> Finished = new Dictionary<string, int>();
        public bool ResearcherFree = true;

        /// <summary>
        /// The argument is ignored, so availability comes only from ResearcherFree.
        /// </summary>
        public bool CheckForAvailableResearchers(bool isAdditionalResearcherActivated) => ResearcherFree;
        /// <summary>
        /// No research is ever reported as in progress.
        /// </summary>
        public ResearchState? GetCurrentResearchState(string researchId) => null;
        /// <summary>
        /// A research counts as finished when its recorded level is at least the one asked: with
        /// Finished["Drill"] = 2, levels 1 and 2 are finished and 3 is not, and an unrecorded id is
        /// never finished.
        /// </summary>
        public bool IsResearchFinished(string researchId, int level) => Finished.TryGetValue(researchId, out var done) && done >= level;
    }

    public class TestTalents : IHeroTalentsManager
    {
        public readonly Dictionary<string, int> Levels = new Dictionary<string, int>();

        /// <summary>
        /// Unlearned talents read as level 0.
        /// </summary>
        public int GetCurrentTalentLevel(string talentId) => Levels.TryGetValue(talentId, out var level) ? level : 0;
    }

    /// <summary>
    /// Lets tests seed the inherited Cells directly with normal or upgrading buildings.
    /// </summary>
    public class TestCity : CityManager
    {
        public TestCity(int maxBuilders) : base(maxBuilders)
        {
        }

        public void Put(int cell, BuildingType type, int level, BuildingCellState state = BuildingCellState.Normal)
        {
            // Overwrites whatever was in that cell, with the state defaulting to Normal.
            Cells[cell] = new CityCell { Building = BuildingWithLevel.Create(type, level), State = state };
        }
    }
}
