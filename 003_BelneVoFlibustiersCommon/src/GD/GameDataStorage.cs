/*
 * Reads every game configuration table from an IExternalDataLoader once, in the constructor, and
 * keeps the results in dictionaries and lists that are never changed after that. While loading, it
 * checks that building and research levels run 1, 2, 3 without gaps. It also builds derived
 * indexes: cumulative quest trigger thresholds, negated reverse unit-kind modifiers, an
 * action-to-roles map for alliance roles, and the initial alliance shop stock. The constructor's
 * call order matters, because later steps read fields that earlier steps fill. Indexer lookups
 * throw on unknown keys, while TryGetValue-style lookups return null, zero or an empty list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVo.Flibustiers.Common;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.PushNotifications;
using BelneVo.Flibustiers.Common.ResourceSystem;
using BelneVo.Flibustiers.Common.Utils;

namespace BelneVo.Flibustiers.Common.GD
{
    /// <summary>
    /// Built once per loader in the constructor and read-only afterwards. Many getters hand out the
    /// internal list or dictionary itself, so a caller that changes a returned collection changes
    /// what every other caller sees.
    /// </summary>
    public class GameDataStorage : IGameDataStorage
    {
        private readonly Dictionary<BuildingType, BuildingDescriptor> _buildingDescriptorRaw = new Dictionary<BuildingType, BuildingDescriptor>();
        /// <summary>
        /// Holds one entry per building type and level. The constructor only admits levels that run
        /// 1, 2, 3 without gaps.
        /// </summary>
        private readonly Dictionary<BuildingWithLevel, BuildingLevelDescriptor> _buildingLevelDescriptorsRaw = new Dictionary<BuildingWithLevel, BuildingLevelDescriptor>();
        private readonly Dictionary<CombatUnitType, CombatUnitDescriptor> _combatUnitDescriptorsRaw = new Dictionary<CombatUnitType, CombatUnitDescriptor>();
        /// <summary>
        /// Filled with Add, so a duplicate research id throws during construction.
        /// </summary>
        private readonly Dictionary<String, ResearchDescriptor> _allResearches = new Dictionary<String, ResearchDescriptor>();
        /// <summary>
        /// Unit types in the loader's order, including Beasts; the barracks and menagerie getters
        /// filter this list by kind.
        /// </summary>
        private readonly List<CombatUnitType> _allCombatUnitTypes = new List<CombatUnitType>();
        /// <summary>
        /// Id-keyed view of _shopsItems. If an id appears twice, the list keeps both entries and
        /// this map keeps the later one.
        /// </summary>
        private readonly Dictionary<string, ShopItemDescriptor> _shopsItemsMap = new Dictionary<string, ShopItemDescriptor>();
        private readonly Dictionary<string, BoosterDescriptor> _boostItemsMap = new Dictionary<string, BoosterDescriptor>();
        private readonly Dictionary<String, QuestDescriptor> _questsRaw = new Dictionary<String, QuestDescriptor>();
        /// <summary>
        /// Maps a research and level to the id of the quest it triggers. Quests are visited in
        /// ascending QuestWeight, so when two quests share a trigger, the heavier one wins.
        /// </summary>
        private readonly Dictionary<ResearchWithLevel, String> _researchQuestsDescriptors = new Dictionary<ResearchWithLevel, String>();
        /// <summary>
        /// For each building and level, a list of (quest id, cumulative trigger count) pairs in
        /// ascending order. Each count is the running total of the group's TriggerCount values, not
        /// the quest's own count.
        /// </summary>
        private readonly Dictionary<BuildingWithLevel, List<KeyValuePair<String, UInt64>>> _buildingQuestsDescriptors = new Dictionary<BuildingWithLevel, List<KeyValuePair<string, UInt64>>>();
        /// <summary>
        /// Same cumulative layout as _buildingQuestsDescriptors, keyed by the trigger unit id of
        /// training quests.
        /// </summary>
        private readonly Dictionary<string, List<KeyValuePair<String, UInt64>>> _unitQuestsDescriptors = new Dictionary<String, List<KeyValuePair<String, UInt64>>>();
        private readonly Dictionary<string, HeroTalentDescriptor> _heroTalentDescriptors = new Dictionary<string, HeroTalentDescriptor>();

        /// <summary>
        /// Keyed by the pair of monster kind id and level; see MonsterWithLevel for the equality it
        /// uses.
        /// </summary>
        private readonly Dictionary<MonsterWithLevel, MonsterDescriptor> _monsters = new Dictionary<MonsterWithLevel, MonsterDescriptor>();
        /// <summary>
        /// Ids of researches whose first level grants a MonsterAttackLevelValue boost, in load
        /// order. Position plus one is the monster level the research unlocks.
        /// </summary>
        private readonly List<string> _monsterUnlockResearches = new List<string>();

        private readonly Dictionary<string, GemDescriptor> _gemsDescriptors = new Dictionary<string, GemDescriptor>();
        /// <summary>
        /// Keyed by the per-level gem id. _gemsDescriptors is keyed by the cropped id.
        /// </summary>
        private readonly Dictionary<string, GemLevelDescriptor> _gemsByLevelDescriptors = new Dictionary<string, GemLevelDescriptor>();

        private readonly Dictionary<string, MaterialDescriptor> _materialDescriptors =
            new Dictionary<string, MaterialDescriptor>();

        private readonly Dictionary<string, CraftRecipeDescriptor> _craftRecipeDescriptors =
            new Dictionary<string, CraftRecipeDescriptor>();

        private readonly Dictionary<string, EquipmentDescriptor> _equipmentDescriptors =
            new Dictionary<string, EquipmentDescriptor>();

        /// <summary>
        /// Keyed by the per-level equipment id, and holds levels only for equipment whose Tier is
        /// not zero.
        /// </summary>
        private readonly Dictionary<string, EquipmentLevelDescriptor> _equipmentByLevelDescriptors =
            new Dictionary<string, EquipmentLevelDescriptor>();

        private readonly Dictionary<string, SetDescriptor> _setsDescriptors =
            new Dictionary<string, SetDescriptor>();

        /// <summary>
        /// Keyed by the per-level set id from each set descriptor's Levels.
        /// </summary>
        private readonly Dictionary<string, SetLevelDescriptor> _setLevelDescriptors =
            new Dictionary<string, SetLevelDescriptor>();

        /// <summary>
        /// Index 0 holds VIP level 1, because lookups subtract one from the level.
        /// </summary>
        private readonly List<VipLevelDescriptor> _vipLevels = new List<VipLevelDescriptor>();

        /// <summary>
        /// Reverse lookup from a unit type's Name to the type, filled from the same table as
        /// _combatUnitDescriptorsRaw.
        /// </summary>
        private readonly Dictionary<String, CombatUnitType> _allCombatUnitTypesByStr = new Dictionary<String, CombatUnitType>();

        /// <summary>
        /// The constructor assigns the fields in this group once. They stay null until their
        /// initializer has run.
        /// </summary>
        private List<ShopItemDescriptor> _shopsItems;
        private Dictionary<string, LootContainerDescriptor> _lootContainers;
        private List<HeroLevelDescriptor> _heroDescriptorsList;
        /// <summary>
        /// Monster kind names by kind id, for non-NPC descriptors only. NPC kinds go to
        /// _npcMonsterKinds.
        /// </summary>
        private Dictionary<int, string> _monsterKinds;
        private Dictionary<int, string> _npcMonsterKinds;
        private List<UnitKindModificatorsDescriptor> _unitKindModificatorDescriptors;
        /// <summary>
        /// Attacker kind, then target kind, then the signed modifier, exactly as loaded.
        /// </summary>
        private Dictionary<CombatUnitKind, Dictionary<CombatUnitKind, Int64>> _unitVsUnitModificators;
        /// <summary>
        /// One descriptor per target kind that lists each attacker with its modifier negated. It is
        /// built from the same data as _unitVsUnitModificators.
        /// </summary>
        private List<UnitKindModificatorsDescriptor> _reverseUnitVsUnitModificators;
        private GameConstsProvider _consts;

        /// <summary>
        /// Role to the set of actions it may perform. It is the forward half of a pair with
        /// _invertedRoles, and both are filled in the same loop.
        /// </summary>
        private readonly Dictionary<AllianceMemberRole, HashSet<AllianceManagementActionType>> _roles =
            new Dictionary<AllianceMemberRole, HashSet<AllianceManagementActionType>>();

        /// <summary>
        /// Action to the set of roles allowed to perform it.
        /// </summary>
        private readonly Dictionary<AllianceManagementActionType, HashSet<AllianceMemberRole>> _invertedRoles =
            new Dictionary<AllianceManagementActionType, HashSet<AllianceMemberRole>>();

        private readonly HashSet<BoostKind> _boostsThatDependsOnHeroPresence = new HashSet<BoostKind>();
        private readonly Dictionary<int, AllianceHallKindDescriptor> _ahDescriptors = new Dictionary<int, AllianceHallKindDescriptor>();

        private readonly List<HelpEntry> _helpEntries = new List<HelpEntry>(); 

        /// <summary>
        /// Yield places grouped by the item kind parsed from each descriptor's Resource id.
        /// </summary>
        private readonly Dictionary<ItemKind, List<YieldPlaceDescriptor>> _yieldPlaceDescriptors =
            new Dictionary<ItemKind, List<YieldPlaceDescriptor>>();

        private readonly Dictionary<int, RuinsChars> _ruinsChars = new Dictionary<int, RuinsChars>();

        private readonly Dictionary<int, SatelliteEventDescriptor> _satelliteEventDescriptors =
            new Dictionary<int, SatelliteEventDescriptor>();

        /// <summary>
        /// The same descriptors as _satelliteEventDescriptors, grouped by event type, with the
        /// loader's order kept inside each list.
        /// </summary>
        private readonly Dictionary<SatelliteEventType, List<SatelliteEventDescriptor>> _satelliteEventDescriptorsByType =
            new Dictionary<SatelliteEventType, List<SatelliteEventDescriptor>>();

        private readonly Dictionary<PriceTier, TierPriceData> _tierPrices =
            new Dictionary<PriceTier, TierPriceData>();

        private readonly Dictionary<BoostKind, UInt64> _predefinedBoosts =
            new Dictionary<BoostKind, UInt64>();

        private readonly List<HealingBonusData> _allHealingBonuses =
            new List<HealingBonusData>();

        /// <summary>
        /// Kept sorted by SpinNumber; lookups index this list by position.
        /// </summary>
        private readonly List<ChestSpinChars> _spinChars =
            new List<ChestSpinChars>();

        private readonly List<BiomeDescriptor> _biomeDescriptors = new List<BiomeDescriptor>();
        private readonly Dictionary<int, SatelliteDescriptor> _satelliteDescriptors = 
            new Dictionary<int, SatelliteDescriptor>();

        private readonly List<AllianceActionPoint> _allianceActionPointsList =
            new List<AllianceActionPoint>();

        /// <summary>
        /// Derived from _shopsItems, not loaded directly.
        /// </summary>
        private readonly List<ItemPresentInTheAllianceShop> _initialAllianceShopItems =
            new List<ItemPresentInTheAllianceShop>();

        /// <summary>
        /// The constructor replaces this initial list, and the two reward lists below, with the
        /// lists the loader returns.
        /// </summary>
        private readonly List<BuildingType> _buildingPrioritiesList = new List<BuildingType>();

        private readonly List<CvCFinalReward> _cvcFinalRewards = new List<CvCFinalReward>();
        private readonly List<ReferralReward> _referralRewards = new List<ReferralReward>();

        private readonly Dictionary<int, PushNotificationCategoryData> _pushesNotificationCategories =
            new Dictionary<int, PushNotificationCategoryData>();
 
        /// <summary>
        /// Runs every loader step in order. Any exception from a step, such as inconsistent levels
        /// or a duplicate key passed to Add, propagates out, so no half-built storage is ever
        /// returned. LoadCombatUnitRequirements and LoadResearchRequirements are each called twice,
        /// once to collect types and once to index or validate them.
        /// </summary>
        public GameDataStorage(IExternalDataLoader loader)
        {
            LoadAllCombatUnitTypes(loader);
            LoadAllResearchTypes(loader);
            InitializeBuildingsRequirements(loader);
            InitializeResearchRequirements(loader);
            InitializeCombatUnitRequirements(loader);
            InitializeLootContainerDescriptors(loader);
            InitializeMonstersDescriptors(loader);
            InitializeShops(loader);
            InitializeBoosters(loader);
            InitializeGameTasks(loader);
            InitializeHeroDescriptor(loader);
            InitializeHeroTalentDescriptor(loader);
            InitializeGemsDescriptors(loader);
            InitializeMaterialDescriptors(loader);
            InitializeCraftRecipeDescriptors(loader);
            InitializeEquipmentDescriptors(loader);
            InitializeEquipmentSetsDescriptors(loader);
            InitializeVipLevels(loader);

            InitializeUnitKindModificators(loader);
            InitializeAllianceRoles(loader);
            InitializeBoostMap(loader);
            InitializeGameConsts(loader);
            InitializeAllinceBonusKindDescriptors(loader);
            InitializeHelpEntries(loader);
            InitializeYieldPlaces(loader);
            InitializeRuinsChars(loader);
            InitializeSatelliteEvents(loader);
            InitializeTierPrices(loader);
            InitPredefinedBoosts(loader);
            IntializeBiomeDescriptors(loader);
            InitializeHealingBonuses(loader);
            InitializeChestSpinChars(loader);
            InitializeSatelliteDescriptors(loader);
            InitializeAllianceActionPontsList(loader);
            // Must run after InitializeShops, which fills _shopsItems. Called earlier, the foreach
            // would find the list still null.
            SetInitialAllianceShopItems();
            _buildingPrioritiesList = loader.LoadBuildingPriorities();
            _cvcFinalRewards = loader.LoadCvCFinalRewards();
            _referralRewards = loader.LoadReferralRewards();
            InitializePushNotificationCategories(loader);
        }

        /// <summary>
        /// Stocks the alliance shop with every shop item flagged EnabledAllianceShop. A basic item
        /// gets an unlimited entry. Any other item starts limited with quantity zero, so for
        /// example a non-basic item begins at IsLimited true and Quantity 0.
        /// </summary>
        private void SetInitialAllianceShopItems()
        {
            foreach (ShopItemDescriptor initialShopItem in _shopsItems)
            {
                if (initialShopItem.EnabledAllianceShop)
                {
                    _initialAllianceShopItems.Add(new ItemPresentInTheAllianceShop()
                    {
                        ItemId = initialShopItem.Id,
                        LimitedQuantity = new LimitedQuantity()
                        {
                            IsLimited = !initialShopItem.IsBasic, Quantity = 0
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Keyed by the integer PushNotificationKind, so a later entry for the same kind replaces
        /// an earlier one. The two TryGetPushNotification methods read this map.
        /// </summary>
        private void InitializePushNotificationCategories(IExternalDataLoader loader)
        {
            foreach (var pushNotificationCategoryData in loader.LoadPushCategories())
            {
                _pushesNotificationCategories[pushNotificationCategoryData.PushNotificationKind] = pushNotificationCategoryData;
            }
        }

        /// <summary>
        /// A null result from the loader leaves the list empty, which makes the loyalty and
        /// prestige reward lookups return zero.
        /// </summary>
        private void InitializeAllianceActionPontsList(IExternalDataLoader loader)
        {
            List<AllianceActionPoint> actionPoints = loader.LoadAllianceActionPoints();
            if (actionPoints == null)
                return;

            foreach (AllianceActionPoint actionPoint in actionPoints)
            {
                _allianceActionPointsList.Add(actionPoint);
            }
        }
        
        /// <summary>
        /// Keyed by Level, so a repeated level keeps the last descriptor. GetSatelliteDescriptor
        /// throws for levels absent here.
        /// </summary>
        private void InitializeSatelliteDescriptors(IExternalDataLoader loader)
        {
            _satelliteDescriptors.Clear();

            List<SatelliteDescriptor> actionPoints = loader.LoadSatelliteDescriptors();
            if (actionPoints == null)
                return;

            foreach (SatelliteDescriptor actionPoint in actionPoints)
            {
                _satelliteDescriptors[actionPoint.Level] = actionPoint;
            }
        }

        /// <summary>
        /// BiomesManager receives the store's own _biomeDescriptors list, and GetBiomeDescriptors
        /// returns that same list.
        /// </summary>
        private void IntializeBiomeDescriptors(IExternalDataLoader loader)
        {
            _biomeDescriptors.Clear();
            _biomeDescriptors.AddRange(loader.LoadBiomeDescriptors());
            BiomesManager = new BiomesManager(_biomeDescriptors);
        }

        public BiomesManager BiomesManager { get; private set; }

        /// <summary>
        /// A null or empty result leaves _allHealingBonuses empty, so GetHealingBonusByLevel then
        /// returns null for every level.
        /// </summary>
        private void InitializeHealingBonuses(IExternalDataLoader loader)
        {
            List<HealingBonusData> healingBonusDatas = loader.LoadHealingBonuses();
            if (healingBonusDatas == null || healingBonusDatas.Count == 0)
                return;

            foreach (HealingBonusData healingBonusData in healingBonusDatas)
            {
                _allHealingBonuses.Add(healingBonusData);
            }
        }

        /// <summary>
        /// Later entries for the same BoostKind overwrite earlier ones. A null result leaves the
        /// map empty.
        /// </summary>
        private void InitPredefinedBoosts(IExternalDataLoader loader)
        {
            List<SimpleBoostValue> predefinedBoosts = loader.LoadPredefinedBoosts();
            if (predefinedBoosts == null)
                return;

            foreach (SimpleBoostValue predefinedBoost in predefinedBoosts)
            {
                _predefinedBoosts[predefinedBoost.Kind] = predefinedBoost.Value;
            }
        }

        /// <summary>
        /// One TierPriceData per tier, and the last entry wins on duplicates. A tier that is absent
        /// reads back as null from GetPriceDataByTier.
        /// </summary>
        private void InitializeTierPrices(IExternalDataLoader loader)
        {
            List<TierPriceData> prices = loader.LoadStorePrices();
            if (prices == null)
                return;
            foreach (TierPriceData tierPriceData in prices)
            {
                _tierPrices[tierPriceData.Tier] = tierPriceData;
            }
        }

        /// <summary>
        /// Add throws on a repeated Level, which aborts construction. A null result loads nothing.
        /// </summary>
        private void InitializeRuinsChars(IExternalDataLoader loader)
        {
            List<RuinsChars> ruinsChars = loader.LoadRuinChars();
            if (ruinsChars == null)
                return;

            foreach (RuinsChars ruinsChar in ruinsChars)
            {
                _ruinsChars.Add(ruinsChar.Level, ruinsChar);
            }
        }

        /// <summary>
        /// The id map keeps only the last descriptor for a repeated EventId, while the by-type
        /// lists keep every occurrence. The integer SatelliteEventType is cast straight to the
        /// enum, without any range check.
        /// </summary>
        private void InitializeSatelliteEvents(IExternalDataLoader loader)
        {
            List<SatelliteEventDescriptor> satelliteEventDescriptors = loader.LoadSatelliteEventDescriptors();
            if (satelliteEventDescriptors == null)
                return;

            foreach (var satelliteEventDescriptor in satelliteEventDescriptors)
            {
                _satelliteEventDescriptors[satelliteEventDescriptor.EventId] = satelliteEventDescriptor;
                var satelliteEventType = (SatelliteEventType) satelliteEventDescriptor.SatelliteEventType;
                if (!_satelliteEventDescriptorsByType.ContainsKey(satelliteEventType))
                {
                    _satelliteEventDescriptorsByType[satelliteEventType] =
                        new List<SatelliteEventDescriptor>();
                }
                _satelliteEventDescriptorsByType[satelliteEventType].Add(satelliteEventDescriptor);
            }
        }

        /// <summary>
        /// Builds forward and reverse unit-kind modifiers. For each loaded pair where A's modifier
        /// against B is m, the forward map stores [A][B] = m and the reverse map stores [B][A] =
        /// -m. For example, if kind A gets 20 against kind B, GetUnitVulnerabilities(B) lists A
        /// with -20. ToDictionary throws if one descriptor names the same target kind twice.
        /// </summary>
        private void InitializeUnitKindModificators(IExternalDataLoader loader)
        {
            _unitKindModificatorDescriptors = loader.LoadUnitKindModificatorDescriptors();
            _unitVsUnitModificators = new Dictionary<CombatUnitKind, Dictionary<CombatUnitKind, long>>();
            Dictionary<CombatUnitKind, Dictionary<CombatUnitKind, Int64>> reverseModificatorMaps = new Dictionary<CombatUnitKind, Dictionary<CombatUnitKind, long>>();
            foreach (var unitKindModificatorsDescriptor in _unitKindModificatorDescriptors)
            {
                _unitVsUnitModificators[unitKindModificatorsDescriptor.UnitKind] = 
                    unitKindModificatorsDescriptor.Modificators.ToDictionary(x=>x.Kind,x=>x.Modificator);
                foreach (UnitKindModificator unitKindModificator in unitKindModificatorsDescriptor.Modificators)
                {
                    if (!reverseModificatorMaps.ContainsKey(unitKindModificator.Kind))
                    {
                        reverseModificatorMaps[unitKindModificator.Kind] =
                            new Dictionary<CombatUnitKind, Int64>();
                    }
                    reverseModificatorMaps[unitKindModificator.Kind][unitKindModificatorsDescriptor.UnitKind] = -unitKindModificator.Modificator;
                }
            }

            // Turns the reverse maps into one UnitKindModificatorsDescriptor per target kind,
            // ordered by the dictionary's enumeration.
            _reverseUnitVsUnitModificators = reverseModificatorMaps.Select(x => new UnitKindModificatorsDescriptor()
                {
                    UnitKind = x.Key,
                    Modificators = x.Value
                        .Select(y=>new UnitKindModificator(){Kind = y.Key, Modificator = y.Value})
                        .ToList()
                }).ToList();
        }

        /// <summary>
        /// Appended in the loader's order. The table must start at VIP level 1, with no gaps, for
        /// the level-minus-one indexing in GetVipDescriptorByLevel.
        /// </summary>
        private void InitializeVipLevels(IExternalDataLoader loader)
        {
            _vipLevels.AddRange(loader.LoadVipLevelsDescriptors());
        }

        /// <summary>
        /// Fills _roles and _invertedRoles together, so each role-action pair the loop admits is
        /// added to both maps. A role or action id whose conversion fails is logged and skipped. A
        /// role listed twice gets a fresh empty action set, so its earlier actions leave _roles but
        /// stay in _invertedRoles. A null AllowedAction leaves the role with no rights.
        /// </summary>
        private void InitializeAllianceRoles(IExternalDataLoader loader)
        {
            var extDescriptors = loader.LoadAllianceRoles();
            foreach (var extDescriptor in extDescriptors)
            {
                AllianceMemberRole role;
                if (!EnumUtils.TryConvertToEnum(extDescriptor.MemberRole, AllianceMemberRole.UndefinedRole, out role))
                {
                    CommonLogger.Instance.Error(String.Format("Couldn't find convert {0} to proper AllianceMemberRole", extDescriptor.MemberRole));
                    continue;
                }
                _roles[role] = new HashSet<AllianceManagementActionType>();
                if (extDescriptor.AllowedAction != null)
                {
                    foreach (var actionId in extDescriptor.AllowedAction)
                    {
                        AllianceManagementActionType actionType;
                        if (!EnumUtils.TryConvertToEnum(actionId, AllianceManagementActionType.NothingAllowed, out actionType))
                        {
                            CommonLogger.Instance.Error(String.Format("Couldn't find convert {0} to proper AllianceManagementActionType", actionId));
                            continue;
                        }
                        _roles[role].Add(actionType);

                        HashSet<AllianceMemberRole> roleSet;
                        if (!_invertedRoles.TryGetValue(actionType, out roleSet))
                        {
                            _invertedRoles[actionType] = new HashSet<AllianceMemberRole>();
                            roleSet = _invertedRoles[actionType];
                        }
                        if (!roleSet.Contains(role))
                        {
                            roleSet.Add(role);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Duplicates in the loaded list collapse into a single entry of the set.
        /// </summary>
        private void InitializeBoostMap(IExternalDataLoader loader)
        {
            foreach (var boostKind in loader.LoadHeroReliableBoosts())
            {
                if (!_boostsThatDependsOnHeroPresence.Contains(boostKind))
                    _boostsThatDependsOnHeroPresence.Add(boostKind);
            }
        }

        private void InitializeMaterialDescriptors(IExternalDataLoader loader)
        {
            var extMaterialDescriptors = loader.LoadMaterialDescriptors();
            foreach (var extMaterialDescriptor in extMaterialDescriptors)
            {
                _materialDescriptors[extMaterialDescriptor.CroppedId] = extMaterialDescriptor;
            }
        }

        /// <summary>
        /// Indexed by the equipment's cropped id, because GetCraftRecipeDescriptor is queried by
        /// equipment. A recipe is skipped when StringUtil.IsNullOrEmpty holds for every ingredient
        /// id. Since All is true on an empty sequence, a recipe with no ingredient ids is skipped
        /// as well.
        /// </summary>
        private void InitializeCraftRecipeDescriptors(IExternalDataLoader loader)
        {
            var extRecipeDescriptors = loader.LoadCraftRecipeDescriptors();
            foreach (var extRecipeDescriptor in extRecipeDescriptors)
            {
                if (extRecipeDescriptor.CroppedIngredientIds.All(x=>StringUtil.IsNullOrEmpty(x)))
                    continue;
                _craftRecipeDescriptors[extRecipeDescriptor.EquipmentDescriptorCroppedId] = extRecipeDescriptor;
            }
        }

        /// <summary>
        /// Equipment with Tier 0 is left out, and so are its levels. The equipment getters
        /// therefore throw KeyNotFoundException for such ids.
        /// </summary>
        private void InitializeEquipmentDescriptors(IExternalDataLoader loader)
        {
            var extEquipmentDescriptors = loader.LoadEquipmentDescriptors();
            foreach (var extEquipmentDescriptor in extEquipmentDescriptors)
            {
                if (extEquipmentDescriptor.Tier == 0)
                    continue;
                _equipmentDescriptors[extEquipmentDescriptor.CroppedId] = extEquipmentDescriptor;
                foreach (var equipmentLevelDescriptor in extEquipmentDescriptor.Levels)
                {
                    _equipmentByLevelDescriptors[equipmentLevelDescriptor.EquipmentId] = equipmentLevelDescriptor;
                }
            }
        }

        /// <summary>
        /// Each set is indexed by its cropped id, and each of its levels by SetId. Later duplicates
        /// overwrite earlier ones.
        /// </summary>
        private void InitializeEquipmentSetsDescriptors(IExternalDataLoader loader)
        {
            var extSetDescriptors = loader.LoadEquipmentSetsDescriptors();
            foreach (var extSetDescriptor in extSetDescriptors)
            {
                _setsDescriptors[extSetDescriptor.CroppedId] = extSetDescriptor;
                foreach (var setLevelDescriptor in extSetDescriptor.Levels)
                {
                    _setLevelDescriptors[setLevelDescriptor.SetId] = setLevelDescriptor;
                }
            }
        }

        private void InitializeHeroTalentDescriptor(IExternalDataLoader loader)
        {
            foreach (var descriptor in loader.LoadHeroTalentsDescriptors())
            {
                _heroTalentDescriptors[descriptor.TalentId] = descriptor;
            }
        }

        /// <summary>
        /// Each gem is indexed by its cropped id, and each gem level by GemId. Later duplicates
        /// overwrite earlier ones.
        /// </summary>
        private void InitializeGemsDescriptors(IExternalDataLoader loader)
        {
            var extGemDescriptors = loader.LoadGemsDescriptors();
            foreach (var extGemDescriptor in extGemDescriptors)
            {
                _gemsDescriptors[extGemDescriptor.CroppedId] = extGemDescriptor;
                foreach (var gemLevelDescriptor in extGemDescriptor.Levels)
                {
                    _gemsByLevelDescriptors[gemLevelDescriptor.GemId] = gemLevelDescriptor;
                }
            }
        }

        /// <summary>
        /// Sorts the loaded quest list in place by QuestWeight ascending. List.Sort is not stable,
        /// so quests with equal weight may come out in any order. Every index below is built from
        /// this sorted order.
        /// </summary>
        private void InitializeGameTasks(IExternalDataLoader loader)
        {
            List<QuestDescriptor> descriptors = loader.LoadQuestsDescriptors();
            descriptors.Sort((x, y) => x.QuestWeight.CompareTo(y.QuestWeight));

            foreach (QuestDescriptor descriptor in descriptors)
            {
                _questsRaw[descriptor.Id] = descriptor;
            }

            foreach (QuestDescriptor descriptor in descriptors.Where(x => x.TriggerAction == QuestTrigger.ResearchTrigger))
            {
                _researchQuestsDescriptors[descriptor.TriggerTech] = descriptor.Id;
            }

            // Building quests are grouped per building and level. Within each group they are
            // ordered by TriggerCount and turned into running totals. For example, counts 5, 1 and
            // 3 become the pairs (1), (1+3=4) and (4+5=9).
            var triggeredBuildingQuests =
                descriptors
                    .Where(x => x.TriggerAction == QuestTrigger.BuildTrigger)
                    .GroupBy(x => x.TriggerBuilding);

            foreach (var triggeredBuildingQuest in triggeredBuildingQuests)
            {
                var descriptorGroup =
                    triggeredBuildingQuest
                        .OrderBy(x => x.TriggerCount).ToArray();

                if (!descriptorGroup.Any())
                    continue;
                if (!_buildingQuestsDescriptors.ContainsKey(triggeredBuildingQuest.Key))
                {
                    _buildingQuestsDescriptors[triggeredBuildingQuest.Key] = new List<KeyValuePair<string, ulong>>();
                }
                // The first quest of a group keeps its own count, and each following entry adds
                // the previous entry's total. Index i-1 of the list matches descriptorGroup[i-1]
                // because GroupBy keys are distinct, so every group starts a new list here.
                _buildingQuestsDescriptors[triggeredBuildingQuest.Key].Add(new KeyValuePair<string, ulong>(descriptorGroup[0].Id, descriptorGroup[0].TriggerCount));
                for (int i = 1; i < descriptorGroup.Length; i++)
                {
                    _buildingQuestsDescriptors[triggeredBuildingQuest.Key].Add(new KeyValuePair<string, ulong>(
                        descriptorGroup[i].Id,
                        descriptorGroup[i].TriggerCount + _buildingQuestsDescriptors[triggeredBuildingQuest.Key][i - 1].Value)
                        );
                }
            }

            // Training quests get the same cumulative treatment, keyed by TriggerUnitId.
            var triggeredTrainingQuests =
                descriptors
                .Where(x => x.TriggerAction == QuestTrigger.TrainTrigger)
                .GroupBy(x => x.TriggerUnitId);

            foreach (var trainingQuest in triggeredTrainingQuests)
            {
                var descriptorGroup =
                    trainingQuest
                        .OrderBy(x => x.TriggerCount).ToArray();

                if (!descriptorGroup.Any())
                    continue;
                if (!_unitQuestsDescriptors.ContainsKey(trainingQuest.Key))
                {
                    _unitQuestsDescriptors[trainingQuest.Key] = new List<KeyValuePair<string, ulong>>();
                }
                _unitQuestsDescriptors[trainingQuest.Key].Add(new KeyValuePair<string, ulong>(descriptorGroup[0].Id, descriptorGroup[0].TriggerCount));
                for (int i = 1; i < descriptorGroup.Length; i++)
                {
                    _unitQuestsDescriptors[trainingQuest.Key].Add(new KeyValuePair<string, ulong>(
                        descriptorGroup[i].Id,
                        descriptorGroup[i].TriggerCount + _unitQuestsDescriptors[trainingQuest.Key][i - 1].Value)
                        );
                }
            }
        }

        /// <summary>
        /// Collects unit types only. The descriptors themselves are indexed later by
        /// InitializeCombatUnitRequirements.
        /// </summary>
        private void LoadAllCombatUnitTypes(IExternalDataLoader loader)
        {
            var extDescriptors = loader.LoadCombatUnitRequirements();
            foreach (var externalDescriptor in extDescriptors)
            {
                _allCombatUnitTypes.Add(externalDescriptor.UnitType);
            }
        }

        /// <summary>
        /// Add throws on a duplicate ResearchId. First throws for a research with no levels. Only
        /// the first level's boosts decide whether a research unlocks monsters.
        /// </summary>
        private void LoadAllResearchTypes(IExternalDataLoader loader)
        {
            var extDescriptors = loader.LoadResearchRequirements();
            foreach (var externalDescriptor in extDescriptors)
            {
                _allResearches.Add(externalDescriptor.ResearchId, externalDescriptor);
                if (externalDescriptor.Levels.First().Boosts.Any(x => x.Kind == BoostKind.MonsterAttackLevelValue))
                {
                    _monsterUnlockResearches.Add(externalDescriptor.ResearchId);
                }
            }
        }

        /// <summary>
        /// Keeps the loader's list for ordered access and the scans in the price lookups, and adds
        /// an id map for direct lookups.
        /// </summary>
        private void InitializeShops(IExternalDataLoader loader)
        {
            _shopsItems = loader.LoadShopItemsDescriptors();
            _shopsItems.ForEach(descriptor => { _shopsItemsMap[descriptor.Id] = descriptor; });
        }

        private void InitializeBoosters(IExternalDataLoader loader)
        {
            loader.LoadBoostItemsDescriptors().ForEach(descriptor => { _boostItemsMap[descriptor.Id] = descriptor; });
        }

        private void InitializeYieldPlaces(IExternalDataLoader loader)
        {
            var extYieldPlaces = loader.LoadYieldPlaceDescriptors();
            foreach (var extYieldPlace in extYieldPlaces)
            {
                // The item kind comes from parsing the descriptor's Resource string as an ItemId.
                ItemKind kind = new ItemId(extYieldPlace.Resource).Kind;
                if (!_yieldPlaceDescriptors.ContainsKey(kind))
                {
                    _yieldPlaceDescriptors[kind] = new List<YieldPlaceDescriptor>();
                }
                _yieldPlaceDescriptors[kind].Add(extYieldPlace);
            }
        }

        private void InitializeHelpEntries(IExternalDataLoader loader)
        {
            var extHelpEntries = loader.LoadHelpEnties();
            foreach (var extHelpEntry in extHelpEntries)
            {
                _helpEntries.Add(extHelpEntry);
            }
        }

        /// <summary>
        /// Sorts the spins by SpinNumber and each spin's ProbabilityList by RarityLevel. The
        /// ProbabilityList replacement is written back onto the loaded objects themselves. A null
        /// result leaves _spinChars empty.
        /// </summary>
        private void InitializeChestSpinChars(IExternalDataLoader loader)
        {
            var gachaSpinChars = loader.LoadChestSpinChars();
            if (gachaSpinChars == null)
                return;
            foreach (var char_ in gachaSpinChars.OrderBy(x => x.SpinNumber))
            {
                char_.ProbabilityList = char_.ProbabilityList.OrderBy(x => x.RarityLevel).ToList();
                _spinChars.Add(char_);
            }
        }

        /// <summary>
        /// Indexes every monster by kind and level, and builds two kind-name maps split on IsNpc. A
        /// kind id whose levels disagree on IsNpc would appear in both maps. The maps are assigned
        /// only after the loop completes.
        /// </summary>
        private void InitializeMonstersDescriptors(IExternalDataLoader loader)
        {
            List<MonsterDescriptor> descriptors = loader.LoadMonsterDescriptors();
            Dictionary<int, string> tmpMonsterKinds = new Dictionary<int, string>();
            Dictionary<int, string> tmpNpcMonsterKinds = new Dictionary<int, string>();
            foreach (MonsterDescriptor descriptor in descriptors)
            {
                _monsters[new MonsterWithLevel(descriptor.MonsterKindId, descriptor.Level)] = descriptor;
                if (descriptor.IsNpc)
                {
                    tmpNpcMonsterKinds[descriptor.MonsterKindId] = descriptor.MonsterKind;
                }
                else
                {
                    tmpMonsterKinds[descriptor.MonsterKindId] = descriptor.MonsterKind;
                }
            }
            _monsterKinds = tmpMonsterKinds;
            _npcMonsterKinds = tmpNpcMonsterKinds;
        }

        private void InitializeGameConsts(IExternalDataLoader loader)
        {
            _consts = GameConstsProvider.Construct(loader.LoadGameConsts());
        }

        private void InitializeAllinceBonusKindDescriptors(IExternalDataLoader loader)
        {
            var descriptors = loader.LoadAHDescriptors();
            foreach (var abKindDescriptor in descriptors)
            {
                _ahDescriptors[abKindDescriptor.Id] = abKindDescriptor;
            }
        }
        /// <summary>
        /// Building levels must arrive as 1, 2, 3 and so on, in order. Given levels 1, 2, 4, the
        /// third check compares 3 with 4 and throws ApplicationException. The building descriptor
        /// is stored before its levels are checked.
        /// </summary>
        private void InitializeBuildingsRequirements(IExternalDataLoader loader)
        {
            var extDescriptors = loader.LoadLevelRequirements();
            foreach (var externalDescriptor in extDescriptors)
            {
                _buildingDescriptorRaw[externalDescriptor.BuildingType] = externalDescriptor;

                int lastCheckedLevel = 1;
                foreach (var levelDescriptor in externalDescriptor.Levels)
                {
                    if (lastCheckedLevel != levelDescriptor.Level)
                        throw new ApplicationException("Inconsistent building levels");

                    var buildingWithLevel = BuildingWithLevel.Create(externalDescriptor.BuildingType, levelDescriptor.Level);
                    _buildingLevelDescriptorsRaw[buildingWithLevel] = levelDescriptor;

                    ++lastCheckedLevel;
                }
            }
        }

        /// <summary>
        /// The list index is the hero level minus one. The list's Count is reported as the hero's
        /// max level.
        /// </summary>
        private void InitializeHeroDescriptor(IExternalDataLoader loader)
        {
            _heroDescriptorsList = loader.LoadHeroDescriptor();
        }

        /// <summary>
        /// Only validates the research levels, with the same 1, 2, 3 rule as buildings. The
        /// descriptors themselves were stored by LoadAllResearchTypes.
        /// </summary>
        private void InitializeResearchRequirements(IExternalDataLoader loader)
        {
            var extDescriptors = loader.LoadResearchRequirements();
            foreach (var externalDescriptor in extDescriptors)
            {
                int lastCheckedLevel = 1;
                foreach (var levelDescriptor in externalDescriptor.Levels)
                {
                    if (lastCheckedLevel != levelDescriptor.Level)
                        throw new ApplicationException("Inconsistent research levels");

                    ++lastCheckedLevel;
                }
            }
        }

        /// <summary>
        /// A repeated unit type or name keeps the last descriptor.
        /// </summary>
        private void InitializeCombatUnitRequirements(IExternalDataLoader loader)
        {
            var extDescriptors = loader.LoadCombatUnitRequirements();
            foreach (var externalDescriptor in extDescriptors)
            {
                _combatUnitDescriptorsRaw[externalDescriptor.UnitType] = externalDescriptor;
                _allCombatUnitTypesByStr[externalDescriptor.UnitType.Name] = externalDescriptor.UnitType;
            }
        }

        private void InitializeLootContainerDescriptors(IExternalDataLoader loader)
        {
            var lootContainerDescriptors = loader.LoadLootContainers();
            _lootContainers = new Dictionary<string, LootContainerDescriptor>();
            foreach (var lootContainerDescriptor in lootContainerDescriptors)
            {
                _lootContainers[lootContainerDescriptor.Id] = lootContainerDescriptor;
            }
        }

        /// <summary>
        /// Returns null when the kind and level pair is unknown. IsNpcMonster relies on that null.
        /// </summary>
        public MonsterDescriptor GetMonsterDescriptor(int monsterKindId, int level)
        {
            var kind = new MonsterWithLevel(monsterKindId, level);
            MonsterDescriptor monsterDescriptor;
            _monsters.TryGetValue(kind, out monsterDescriptor);
            return monsterDescriptor;
        }

        /// <summary>
        /// Returns the internal list when the kind is known, and a new empty list otherwise, so
        /// callers never receive null.
        /// </summary>
        public List<YieldPlaceDescriptor> GetYieldPlaceDescriptors(
            ItemKind itemKind)
        {
            if (_yieldPlaceDescriptors.ContainsKey(itemKind))
            {
                return _yieldPlaceDescriptors[itemKind];
            }

            return new List<YieldPlaceDescriptor>();
        }

        /// <summary>
        /// Linear search for the first yield place of the given tier. Returns null when no place
        /// has that tier.
        /// </summary>
        public YieldPlaceDescriptor GetYieldPlaceDescriptor(
            ItemKind itemKind, int tier)
        {
            return GetYieldPlaceDescriptors(itemKind).FirstOrDefault(x => x.Tier == tier);
        }

        public RuinsChars GetRuinCharsByLevel(int level)
        {
            RuinsChars ruinsChar;
            _ruinsChars.TryGetValue(level, out ruinsChar);
            return ruinsChar;
        }

        public List<SatelliteEventDescriptor> GetAllSatelliteEventDescriptors()
        {
            return _satelliteEventDescriptors.Values.ToList();
        }

        /// <summary>
        /// Throws KeyNotFoundException for an unknown id, unlike GetAllSatelliteEventDescriptors,
        /// which returns a copy of every descriptor.
        /// </summary>
        public SatelliteEventDescriptor GetSatelliteEventDescriptor(int descriptorId)
        {
            return _satelliteEventDescriptors[descriptorId];
        }

        /// <summary>
        /// Throws KeyNotFoundException when no descriptor of that type was loaded.
        /// </summary>
        public List<SatelliteEventDescriptor> GetSatelliteEventDescriptorsByType(SatelliteEventType eventType)
        {
            return _satelliteEventDescriptorsByType[eventType];
        }

        public TierPriceData GetPriceDataByTier(PriceTier priceTier)
        {
            TierPriceData dataByTier;
            _tierPrices.TryGetValue(priceTier, out dataByTier);
            return dataByTier;
        }

        public Dictionary<BoostKind, ulong> GetPredefinedBoosts()
        {
            return _predefinedBoosts;
        }

        /// <summary>
        /// The tier is used as the monster level, so a missing kind and level gives a null
        /// descriptor and reading AmountPerArea throws.
        /// </summary>
        public int GetNumberOfInvaderPerArea(int invaderKind, int tier)
        {
            var monsterDescriptor = GetMonsterDescriptor(invaderKind, tier);

            return monsterDescriptor.AmountPerArea;
        }

        /// <summary>
        /// Always asks for tiers 1 through 6, so every kind passed in needs descriptors for all six
        /// levels.
        /// </summary>
        public Dictionary<int, int> GetNumberOfInvadersForEachTier(int monsterKind)
        {
            var invadersPerTier = new Dictionary<int, int>();
            for (var i = 1; i <= 6; i++)
                invadersPerTier.Add(i, GetMonsterDescriptor(monsterKind, i).AmountPerArea);

            return invadersPerTier;
        }

        /// <summary>
        /// _monsters has one key per kind and level, so the ContainsKey check computes each kind's
        /// tier table only once.
        /// </summary>
        public Dictionary<int, Dictionary<int, int>> GetNumberOfInvaders()
        {
            var invadersPerTierByKind = new Dictionary<int, Dictionary<int, int>>();
            foreach (var m in _monsters.Keys)
            {
                if (!invadersPerTierByKind.ContainsKey(m.MonsterKindId))
                    invadersPerTierByKind.Add(m.MonsterKindId, GetNumberOfInvadersForEachTier(m.MonsterKindId));
            }

            return invadersPerTierByKind;
        }

        /// <summary>
        /// Maps the generator type to a resource item kind, then returns the AmountPerArea of the
        /// first yield place with that tier, or 0 when none matches.
        /// </summary>
        public int GetNumberOfRssPerTierArea(KingdomCellGeneratorType generatorType, int tier)
        {
            var itemId = ResourceConverter.GetResourceKindFromGeneratorType((int) generatorType);
            return GetYieldPlaceDescriptors(itemId).FirstOrDefault(x => x.Tier == tier)?.AmountPerArea ?? 0;
        }

        /// <summary>
        /// Produces a tier-to-AmountPerArea table. ToDictionary throws if two yield places of the
        /// same kind share a tier.
        /// </summary>
        public Dictionary<int, int> GetNumberOfRssForGenerator(KingdomCellGeneratorType generatorType)
        {
            var itemId = ResourceConverter.GetResourceKindFromGeneratorType((int) generatorType);
            return GetYieldPlaceDescriptors(itemId)
                .Select(x => new KeyValuePair<int, int>(x.Tier, x.AmountPerArea))
                .ToDictionary(item => item.Key, item => item.Value);
        }

        /// <summary>
        /// Builds one table for every value of the KingdomCellGeneratorType enum. A generator with
        /// no matching yield places gets an empty table.
        /// </summary>
        public Dictionary<KingdomCellGeneratorType, Dictionary<int, int>> GetNumberOfRssForGenerators()
        {
            return Enum.GetValues(typeof (KingdomCellGeneratorType)).Cast<KingdomCellGeneratorType>()
                .ToDictionary(generatorType => generatorType, GetNumberOfRssForGenerator);
        }

        /// <summary>
        /// Builds a new list on each call, taking each action's type and its daily limit from the
        /// loaded action points.
        /// </summary>
        public EarningLoyaltyPointsLimitationList GetEarningLoyaltyPointsLimitations()
        {
            var limitationList = new EarningLoyaltyPointsLimitationList();
            foreach (var allianceActionPoint in _allianceActionPointsList)
            {
                limitationList.Limitations.Add(new EarningLoyaltyPointsLimitation()
                {
                    AllianceActionType = allianceActionPoint.AllianceActionType,
                    LimitedQuantity = allianceActionPoint.LimitPerDay
                });
            }

            return limitationList;
        }

        /// <summary>
        /// Takes the first descriptor of that kind in dictionary enumeration order. An unknown kind
        /// leaves Value null, so reading BiomeZone throws.
        /// </summary>
        public int GetBiomeForMonster(int monsterKind)
        {
            KeyValuePair<MonsterWithLevel, MonsterDescriptor> descriptor = _monsters.FirstOrDefault(m => m.Value.MonsterKindId == monsterKind);

            return descriptor.Value.BiomeZone;
        }

        /// <summary>
        /// The level ranges are inclusive at both ends, and the first matching entry in load order
        /// wins. For example, a range of 10 to 20 matches levels 10 and 20. Returns null when no
        /// range contains the level.
        /// </summary>
        public HealingBonusData GetHealingBonusByLevel(int playerLevel)
        {
            return _allHealingBonuses.FirstOrDefault(x => x.LevelMin <= playerLevel && x.LevelMax >= playerLevel);
        }

        public List<BiomeDescriptor> GetBiomeDescriptors()
        {
            return _biomeDescriptors;
        }
     
        /// <summary>
        /// Spin numbers start at 1, and spins past the table reuse its last entry. With three
        /// entries, spin 2 returns index 1 and spin 5 returns index 2. A spin number of zero or
        /// below, or an empty table, throws.
        /// </summary>
        public ChestSpinChars GetGachaSpinCharsForSpin(int spinNumber)
        {
            if (_spinChars.Count >= spinNumber)
            {
                return _spinChars.ElementAt(spinNumber - 1);
            }
            return _spinChars[_spinChars.Count - 1];
        }

        public SatelliteDescriptor GetSatelliteDescriptor(int level)
        {
            return _satelliteDescriptors[level];
        }

        public Dictionary<int, string> GetMonsterKinds()
        {
            return _monsterKinds;
        }

        public Dictionary<int, string> GetMonsterNpcKinds()
        {
            return _npcMonsterKinds;
        }

        /// <summary>
        /// Checks non-NPC names first, then NPC names, and returns an empty string when the id is
        /// in neither map.
        /// </summary>
        public string GetMonsterKindStr(int monsterKindId)
        {
            string mosterKind;
            if (!_monsterKinds.TryGetValue(monsterKindId, out mosterKind))
            {
                return _npcMonsterKinds.TryGetValue(monsterKindId, out mosterKind)
                    ? mosterKind
                    : string.Empty;
            }

            return mosterKind;
        }

        /// <summary>
        /// Decides from the level 1 descriptor only. An unknown kind is logged and reported as not
        /// NPC.
        /// </summary>
        public bool IsNpcMonster(int monsterKindId)
        {
            var firstDescriptor = GetMonsterDescriptor(monsterKindId, 1);
            if (firstDescriptor == null)
            {
                CommonLogger.Instance.Error("Unknown monster kind:" + monsterKindId);
            }

            return firstDescriptor?.IsNpc ?? false;
        }
        /// <summary>
        /// Monster level 1 maps to the first unlock research. Levels outside 1 through Count return
        /// null.
        /// </summary>
        public string GetResearchIdForMonsterUnlock(int monsterLevel)
        {
            if (monsterLevel <= 0 || monsterLevel > _monsterUnlockResearches.Count)
                return null;

            return _monsterUnlockResearches[monsterLevel - 1];
        }

        /// <summary>
        /// The inverse of GetResearchIdForMonsterUnlock. IndexOf gives -1 for an unknown id, so the
        /// result is 0.
        /// </summary>
        public int GetMonsterLevelByUnlockResearchId(string researchId)
        {
            return _monsterUnlockResearches.IndexOf(researchId) + 1;
        }

        /// <summary>
        /// The building getters below use the dictionary indexer, so an unknown type or level
        /// throws KeyNotFoundException.
        /// </summary>
        public int GetMaxLevel(BuildingType buildingType)
        {
            return _buildingDescriptorRaw[buildingType].MaxLevel;
        }

        public BuildingSlotKind GetSlotKind(BuildingType buildingType)
        {
            return _buildingDescriptorRaw[buildingType].Slot;
        }

        public BuildingLevelDescriptor GetDescriptorForBuilding(BuildingWithLevel buildingWithLevel)
        {
            return _buildingLevelDescriptorsRaw[buildingWithLevel];
        }

        public BuildingLevelDescriptor GetDescriptorForBuilding(BuildingType buildingType, Int32 level)
        {
            return GetDescriptorForBuilding(BuildingWithLevel.Create(buildingType, level));
        }

        public BuildingDescriptor GetDescriptorForBuilding(BuildingType buildingType)
        {
            return _buildingDescriptorRaw[buildingType];
        }

        public List<HeroTalentDescriptor> GetTalentDescriptorsByCategory(HeroTalentVisualGroup categoty)
        {
            return _heroTalentDescriptors.Values.Where(talent => talent.VisualGroup == categoty).ToList();
        }

        public HeroTalentDescriptor GetDescriptorForTalent(string talentId)
        {
            return _heroTalentDescriptors[talentId];
        }

        public List<BuildingDescriptor> GetAllBuildingDescriptors()
        {
            return _buildingDescriptorRaw.Values.ToList();
        }

        public Int32 GetMaxLevel(String researchId)
        {
            return _allResearches[researchId].MaxLevel;
        }

        public ResearchDescriptor GetDescriptorForResearch(String researchId)
        {
            return _allResearches[researchId];
        }

        /// <summary>
        /// First throws InvalidOperationException when the research has no such level.
        /// </summary>
        public ResearchLevelDescriptor GetDescriptorForResearch(String researchId, Int32 level)
        {
            return _allResearches[researchId].Levels.First(descriptor => descriptor.Level == level);
        }

        public CombatUnitDescriptor GetDescriptorForCombatUnit(CombatUnitType combatUnitType)
        {
            return _combatUnitDescriptorsRaw[combatUnitType];
        }

        public List<ResearchDescriptor> GetResearchesByCategory(ResearchVisualGroup category)
        {
            return _allResearches.Values.Where(research => research.VisualGroup == category).ToList();
        }

        public List<ResearchDescriptor> GetAllResearches()
        {
            return _allResearches.Values.ToList();
        }

        public List<String> GetAllResearchesIds()
        {
            return _allResearches.Keys.ToList();
        }
        
        /// <summary>
        /// Returns the internal list of every unit type, Beasts included.
        /// </summary>
        public List<CombatUnitType> GetAllCombatUtits()
        {
            return _allCombatUnitTypes;
        }

        public CombatUnitType GetCombatUtitByName(String combatUnitStr)
        {
            return _allCombatUnitTypesByStr[combatUnitStr];
        }

        /// <summary>
        /// Barracks units are every kind except Beasts, and the menagerie holds only Beasts, so
        /// together the two lists cover every unit type.
        /// </summary>
        public List<CombatUnitType> GetBarracksCombatUtits()
        {
            return _allCombatUnitTypes.Where(type => type.Kind != CombatUnitKind.Beasts).ToList();
        }

        public List<CombatUnitType> GetMenagerieCombatUtits()
        {
            return _allCombatUnitTypes.Where(type => type.Kind == CombatUnitKind.Beasts).ToList();
        }

        /// <summary>
        /// Returns null for an unknown quest id.
        /// </summary>
        public QuestDescriptor GetQuestById(String quest)
        {
            QuestDescriptor descriptor;
            _questsRaw.TryGetValue(quest, out descriptor);
            return descriptor;
        }

        public BoosterDescriptor GetBooster(string boosterId)
        {
            return _boostItemsMap[boosterId];
        }

        public LootContainerDescriptor GetLootContainer(string lootContainerId)
        {
            return _lootContainers[lootContainerId];
        }

        public bool HasLootContainer(string lootContainerId)
        {
            return _lootContainers.ContainsKey(lootContainerId);
        }

        public List<HeroLevelDescriptor> GetHeroDescriptorsList()
        {
            return _heroDescriptorsList;
        }

        /// <summary>
        /// Level 1 is index 0. Level 0 becomes index -1, and any level above the max throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public HeroLevelDescriptor GetHeroDescriptorByLevel(uint level)
        {
            return _heroDescriptorsList[((int) level) - 1];
        }

        /// <summary>
        /// Returns null only for levels above the max; level 0 still gives index -1 and throws.
        /// </summary>
        public HeroLevelDescriptor TryGetHeroDescriptorByLevel(uint level)
        {
            if (level > _heroDescriptorsList.Count)
                return null;

            return _heroDescriptorsList[((int) level) - 1];
        }

        public int GetHeroMaxLevel()
        {
            return _heroDescriptorsList.Count;
        }

        /// <summary>
        /// Returns null when no quest is triggered by that research and level.
        /// </summary>
        public string GetQuestIdByResearch(ResearchWithLevel research)
        {
            string taskId;
            _researchQuestsDescriptors.TryGetValue(research, out taskId);
            return taskId;
        }

        public bool CheckIfBoostReliesOnHeroPresence(BoostKind boostKind)
        {
            return _boostsThatDependsOnHeroPresence.Contains(boostKind);
        }

        public List<AllianceHallKindDescriptor> GetAllAHDescriptors()
        {
            return _ahDescriptors.Values.ToList();
        }

        public List<HelpEntry> GetHelpList()
        {
            return _helpEntries;
        }

        public GameConstsProvider GetGameConsts()
        {
            return _consts;
        }

        public AllianceHallKindDescriptor GetAllianceHallKind(AllianceHallId hallId)
        {
            AllianceHallKindDescriptor descriptor;
            _ahDescriptors.TryGetValue(hallId.Id, out descriptor);
            return descriptor;
        }

        /// <summary>
        /// Returns null, not an empty list, when no building quest is tied to that building and
        /// level. The pair values are the cumulative counts built in InitializeGameTasks.
        /// </summary>
        public List<KeyValuePair<String, UInt64>> GetQuestRequirementsByBuildingWithLevel(BuildingWithLevel building)
        {
            List<KeyValuePair<String, UInt64>> quest;
            _buildingQuestsDescriptors.TryGetValue(building, out quest);
            return quest;
        }

        /// <summary>
        /// Throws KeyNotFoundException for a unit id with no training quests.
        /// </summary>
        public List<KeyValuePair<string, ulong>> GetQuestRequirementsByUnitId(string unitId)
        {
            return _unitQuestsDescriptors[unitId];
        }

        public List<QuestDescriptor> GetAllQuests()
        {
            return _questsRaw.Values.ToList();
        }

        /// <summary>
        /// Returns null for an unknown cropped id, unlike GetGemLevelDescriptor, which throws.
        /// </summary>
        public GemDescriptor GetGemDescriptor(string croppedGemId)
        {
            GemDescriptor gemDescriptor;
            _gemsDescriptors.TryGetValue(croppedGemId, out gemDescriptor);
            return gemDescriptor;
        }

        public GemLevelDescriptor GetGemLevelDescriptor(string gemId)
        {
            return _gemsByLevelDescriptors[gemId];
        }

        public List<GemDescriptor> GetAllGems()
        {
            return _gemsDescriptors.Values.ToList();
        }

        public EquipmentDescriptor GetEquipmentItemDescriptor(string croppedEquipmentId)
        {
            return _equipmentDescriptors[croppedEquipmentId];
        }

        public EquipmentLevelDescriptor GetEquipmentLevelDescriptor(string equipmentId)
        {
            return _equipmentByLevelDescriptors[equipmentId];
        }

        public List<EquipmentDescriptor> GetAllEquipments()
        {
            return _equipmentDescriptors.Values.ToList();
        }

        public SetDescriptor GetEquipmentSetDescriptor(string croppedSetId)
        {
            return _setsDescriptors[croppedSetId];
        }

        public SetLevelDescriptor GetEquipmentSetLevelDescriptor(string setLevelId)
        {
            return _setLevelDescriptors[setLevelId];
        }

        public List<SetDescriptor> GetAllEquipmentSets()
        {
            return _setsDescriptors.Values.ToList();
        }

        /// <summary>
        /// Resolves each component id through GetEquipmentItemDescriptor, so a component with Tier
        /// 0, or one never loaded, makes this throw.
        /// </summary>
        public List<EquipmentDescriptor> GetEquipmentDescriptorsByCroppedSetId(string croppedSetId)
        {
            return
                GetEquipmentSetDescriptor(croppedSetId)
                    .EquipmentComponentsCroppedIds.Select(GetEquipmentItemDescriptor)
                    .ToList();
        }

        /// <summary>
        /// Treats EquipmentSlot as bit flags, and two items count as the same slot when they share
        /// any bit. For example, 6 and 4 share bit 4 and give true, while 2 and 4 give false.
        /// </summary>
        public bool IsSameEquipmentSlot(string croppedEquipmentIdFirst, string croppedEquipmentIdSecond)
        {
            return
                (_equipmentDescriptors[croppedEquipmentIdFirst].EquipmentSlot &
                 _equipmentDescriptors[croppedEquipmentIdSecond].EquipmentSlot) != 0;
        }

        public MaterialDescriptor GetMaterialDescriptor(string materialUid)
        {
            return _materialDescriptors[materialUid];
        }

        public List<MaterialDescriptor> GetAllMaterials()
        {
            return _materialDescriptors.Values.ToList();
        }

        public CraftRecipeDescriptor GetCraftRecipeDescriptor(string equipmentItemId)
        {
            CraftRecipeDescriptor descriptor;
            _craftRecipeDescriptors.TryGetValue(equipmentItemId, out descriptor);
            return descriptor;
        }

        public List<CraftRecipeDescriptor> GetAllCraftRecipes()
        {
            return _craftRecipeDescriptors.Values.ToList();
        }

        /// <summary>
        /// VIP level 1 is index 0. Level 0 or any level above GetMaxVipLevel throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public VipLevelDescriptor GetVipDescriptorByLevel(uint vipLevel)
        {
            return _vipLevels[((int) vipLevel) - 1];
        }

        public List<VipLevelDescriptor> GetVipDescriptors()
        {
            return _vipLevels;
        }

        public uint GetMaxVipLevel()
        {
            return (uint) _vipLevels.Count;
        }

        /// <summary>
        /// Sums each troop's unit Influence times its Amount. For example, 10 units of influence 3
        /// plus 2 units of influence 5 give 40. The cast to Int64 is applied to each product before
        /// adding.
        /// </summary>
        public Int64 GetInfluenceByArmyState(ArmyState state)
        {
            Int64 summ = 0;
            foreach (var troop in state.Troops)
            {
                summ += (Int64)(_combatUnitDescriptorsRaw[troop.CombatUnitType].Influence * troop.Amount);
            }
            return summ;
        }

        /// <summary>
        /// Sums XP times Amount over every troop, then scales the total by 1.25 in floating point
        /// and truncates. For example, 3 units of XP 100 give 300, which becomes 375.
        /// </summary>
        public UInt64 GetXpFromKilledUnits(ArmyState state)
        {
            ulong summ = 0;
            foreach (var troop in state.Troops)
            {
                summ += _combatUnitDescriptorsRaw[troop.CombatUnitType].XP*troop.Amount;
            }
            return (UInt64)(summ * 1.25);
        }

        /// <summary>
        /// Counts the absolute size of each troop delta, so losses recorded as negative deltas
        /// still yield XP. For example, a delta of -4 on a unit with XP 10 gives 40, then 50 after
        /// scaling.
        /// </summary>
        public UInt64 GetXpFromKilledUnits(ArmyDelta delta)
        {
            ulong summ = 0;
            foreach (var troop in delta.Troops)
            {
                summ += _combatUnitDescriptorsRaw[troop.CombatUnitType].XP*(UInt64)Math.Abs(troop.Delta);
            }
            return (UInt64)(summ * 1.25);
        }

        /// <summary>
        /// Returns the kind's loaded modifiers, or null when the kind has none.
        /// </summary>
        public UnitKindModificatorsDescriptor GetUnitKindModificator(CombatUnitKind kind)
        {
            return _unitKindModificatorDescriptors.FirstOrDefault(d => d.UnitKind == kind);
        }

        /// <summary>
        /// Returns the negated reverse view, in which each attacker appears with minus its modifier
        /// against this kind. Returns null when nothing targets the kind.
        /// </summary>
        public UnitKindModificatorsDescriptor GetUnitVulnerabilities(CombatUnitKind kind)
        {
            return _reverseUnitVsUnitModificators.FirstOrDefault(d => d.UnitKind == kind);
        }

        /// <summary>
        /// Returns 0 when either the attacker or the target has no entry, so an unknown pair is
        /// neutral.
        /// </summary>
        public Int64 GetUnitVsUnitModificator(CombatUnitKind attacker, CombatUnitKind target)
        {
            Dictionary<CombatUnitKind, Int64> modifierMap;
            Int64 modifier;
            if (_unitVsUnitModificators.TryGetValue(attacker, out modifierMap) &&
                modifierMap.TryGetValue(target, out modifier))
            {
                return modifier;
            }

            return 0;
        }

        /// <summary>
        /// Returns a new list of the actions the role may perform, so callers cannot change _roles
        /// through it. An unknown role gives an empty list.
        /// </summary>
        public List<AllianceManagementActionType> GetAllowedRolesForRole(AllianceMemberRole rank)
        {
            HashSet<AllianceManagementActionType> hashRoles;
            if (_roles.TryGetValue(rank, out hashRoles))
            {
                return hashRoles.ToList();
            }

            return new List<AllianceManagementActionType>(0);
        }

        /// <summary>
        /// An empty role list falls back to the NoRole entry, and that indexer throws if NoRole was
        /// never loaded. Otherwise the action is allowed when any one of the roles grants it, and
        /// unknown roles are ignored.
        /// </summary>
        public bool CheckIfRoleHasRightsToPerformAction(List<AllianceMemberRole> roles,
            AllianceManagementActionType type)
        {
            if (!roles.Any())
                return _roles[AllianceMemberRole.NoRole].Contains(type);

            return roles.Any(x => _roles.ContainsKey(x) && _roles[x].Contains(type));
        }

        public List<ShopItemDescriptor> GetAllShopItems()
        {
            return _shopsItems;
        }

        /// <summary>
        /// Throws KeyNotFoundException for an unknown id. TryGetShopItemById is the non-throwing
        /// form.
        /// </summary>
        public ShopItemDescriptor GetShopItemById(string id)
        {
            return _shopsItemsMap[id];
        }

        public bool TryGetShopItemById(string id, out ShopItemDescriptor shopItem)
        {
            return _shopsItemsMap.TryGetValue(id, out shopItem);
        }

        /// <summary>
        /// Matches on the first action point whose integer type equals the enum value. Returns 0
        /// when none matches.
        /// </summary>
        public UInt64 GetLoyaltyPointsRewardForActionType(AllianceActionType allianceActrionType)
        {
            return
                _allianceActionPointsList.FirstOrDefault(x => x.AllianceActionType == (int) allianceActrionType)
                    ?.LoyaltyPoints ?? 0;
        }

        public UInt64 GetPrestigePointsRewardForActionType(AllianceActionType allianceActrionType)
        {
            return
                _allianceActionPointsList.FirstOrDefault(x => x.AllianceActionType == (int) allianceActrionType)
                    ?.PrestigePoints ?? 0;
        }

        /// <summary>
        /// Returns the internal list, including the zero quantities set by
        /// SetInitialAllianceShopItems.
        /// </summary>
        public List<ItemPresentInTheAllianceShop> GetInitialAllianceShopItems()
        {
            return _initialAllianceShopItems;
        }

        /// <summary>
        /// Scans the shop list for an Id equal to itemId.ToString(), and returns 0 when none
        /// matches. This price lookup and the loyalty one below use the list rather than
        /// _shopsItemsMap, so the first of any duplicate ids wins.
        /// </summary>
        public UInt64 GetPrestigePointsPriceForTheItem(ItemId itemId)
        {
            return _shopsItems.FirstOrDefault(x => x.Id.Equals(itemId.ToString()))?.PrestigePoints ?? 0;
        }

        public UInt64 GetLoyaltyPointsPriceForTheItem(ItemId itemId)
        {
            return _shopsItems.FirstOrDefault(x => x.Id.Equals(itemId.ToString()))?.LoyaltyPoints ?? 0;
        }

        public List<BuildingType> GetBuildingPriorities() => _buildingPrioritiesList;

        public List<CvCFinalReward> GetCvCStageRewards()
        {
            return _cvcFinalRewards;
        }

        /// <summary>
        /// Builds a new bag on each call holding a single CvCStartLoot item from the game
        /// constants.
        /// </summary>
        public LootBag GetCvCStarterPack()
        {
            return
                LootBag.CreateFromItem(
                    new InventoryItem(_consts.CvCStartLoot, 1));
        }

        public List<ReferralReward> GetReferralRewards()
        {
            return _referralRewards;
        }

        /// <summary>
        /// Returns whether the kind is known. On a miss, preferenceKind is set to 0.
        /// </summary>
        public bool TryGetPushNotificationPreferenceKind(PushNotificationKind pushNotificationKind, out int preferenceKind)
        {
            PushNotificationCategoryData data;
            var retCode = _pushesNotificationCategories.TryGetValue((int)pushNotificationKind, out data);

            preferenceKind = data?.PushNotificationPreferenceKind ?? 0;
            return retCode;
        }

        /// <summary>
        /// Same lookup as TryGetPushNotificationPreferenceKind, but it reads the category kind and
        /// sets it to 0 on a miss.
        /// </summary>
        public bool TryGetPushNotificationCategoryKind(PushNotificationKind pushNotificationKind, out int pushCategory)
        {
            PushNotificationCategoryData data;
            var retCode = _pushesNotificationCategories.TryGetValue((int)pushNotificationKind, out data);

            pushCategory = data?.NotificationCategoryKind ?? 0;
            return retCode;
        }
        
        /// <summary>
        /// Dictionary key for _monsters. Two keys are equal only when both the kind id and the
        /// level match.
        /// </summary>
        private struct MonsterWithLevel
        {
            public readonly int MonsterKindId;
            public readonly int Level;

            public MonsterWithLevel(int monsterKindId, int level)
            {
                MonsterKindId = monsterKindId;
                Level = level;
            }

            public bool Equals(MonsterWithLevel other)
            {
                return MonsterKindId == other.MonsterKindId && Level == other.Level;
            }

            public override bool Equals(object obj)
            {
                if (ReferenceEquals(null, obj)) return false;
                return obj is MonsterWithLevel && Equals((MonsterWithLevel) obj);
            }

            public override int GetHashCode()
            {
                unchecked
                {
                    // The hash multiplies the kind id by 397 and XORs in the level, wrapping on
                    // overflow. For example, kind 2 at level 3 gives 794 XOR 3, which is 793.
                    return (MonsterKindId*397) ^ Level;
                }
            }
        }
    }
}
