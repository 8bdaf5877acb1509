/*
 * Declares a read-only lookup over static game data: descriptors for buildings, research, units,
 * heroes, quests, gear, shop items, alliance halls, map generation and rewards, keyed by enum
 * kinds, string ids or levels. Each getter returns a descriptor or a collection of them. The only
 * property, BiomesManager, returns a whole helper object rather than a value. Its collection
 * element types match the lists that IExternalDataLoader returns, and the push-notification
 * lookups take the PushNotificationKind values declared in this library.
 */
using System.Collections.Generic;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.PushNotifications;

namespace BelneVo.Flibustiers.Common.GD
{
    public interface IGameDataStorage
    {
        MonsterDescriptor GetMonsterDescriptor(int monsterKindId, int level);
        Dictionary<int, string> GetMonsterKinds();
        Dictionary<int, string> GetMonsterNpcKinds();
        string GetMonsterKindStr(int monsterKindId);
        bool IsNpcMonster(int monsterKindId);
        string GetResearchIdForMonsterUnlock(int monsterLevel);
        /// <summary>
        /// GetMaxLevel has two overloads: this one takes a BuildingType and the other takes a
        /// research id string, so the argument type decides which one is called.
        /// </summary>
        int GetMaxLevel(BuildingType buildingType);
        BuildingSlotKind GetSlotKind(BuildingType buildingType);
        /// <summary>
        /// Three overloads share this name. Given a BuildingWithLevel, or a type plus a level, they
        /// return a single-level BuildingLevelDescriptor; given only a type, they return the
        /// BuildingDescriptor for the whole building.
        /// </summary>
        BuildingLevelDescriptor GetDescriptorForBuilding(BuildingWithLevel buildingWithLevel);
        BuildingLevelDescriptor GetDescriptorForBuilding(BuildingType buildingType, int level);
        BuildingDescriptor GetDescriptorForBuilding(BuildingType buildingType);
        List<HeroTalentDescriptor> GetTalentDescriptorsByCategory(HeroTalentVisualGroup categoty);
        HeroTalentDescriptor GetDescriptorForTalent(string talentId);
        List<BuildingDescriptor> GetAllBuildingDescriptors();
        int GetMaxLevel(string researchId);
        ResearchDescriptor GetDescriptorForResearch(string researchId);
        ResearchLevelDescriptor GetDescriptorForResearch(string researchId, int level);
        CombatUnitDescriptor GetDescriptorForCombatUnit(CombatUnitType combatUnitType);

        List<ResearchDescriptor> GetResearchesByCategory(ResearchVisualGroup category);
        List<ResearchDescriptor> GetAllResearches();
        List<string> GetAllResearchesIds();
        List<CombatUnitType> GetAllCombatUtits();

        List<CombatUnitType> GetBarracksCombatUtits();
        List<CombatUnitType> GetMenagerieCombatUtits();
        QuestDescriptor GetQuestById(string quest);
        BoosterDescriptor GetBooster(string boosterId);
        LootContainerDescriptor GetLootContainer(string lootContainerId);
        bool HasLootContainer(string lootContainerId);
        /// <summary>
        /// Hero levels are uint here, while building, research and monster levels are int, so any
        /// conversion between them must keep the value inside both ranges.
        /// </summary>
        HeroLevelDescriptor GetHeroDescriptorByLevel(uint level);
        List<HeroLevelDescriptor> GetHeroDescriptorsList();
        HeroLevelDescriptor TryGetHeroDescriptorByLevel(uint level);
        int GetHeroMaxLevel();
        string GetQuestIdByResearch(ResearchWithLevel research);
        /// <summary>
        /// Requirements come as a list of id and amount pairs rather than a dictionary, so their
        /// order is kept and the same id can appear more than once.
        /// </summary>
        List<KeyValuePair<string, ulong>> GetQuestRequirementsByBuildingWithLevel(BuildingWithLevel building);
        List<KeyValuePair<string, ulong>> GetQuestRequirementsByUnitId(string unitId);
        List<QuestDescriptor> GetAllQuests();
        /// <summary>
        /// Gem, equipment and set lookups use two forms of id: the cropped id selects the general
        /// descriptor and the full id selects a level descriptor.
        /// </summary>
        GemDescriptor GetGemDescriptor(string croppedGemId);
        GemLevelDescriptor GetGemLevelDescriptor(string gemId);
        List<GemDescriptor> GetAllGems();
        EquipmentDescriptor GetEquipmentItemDescriptor(string croppedEquipmentId);
        EquipmentLevelDescriptor GetEquipmentLevelDescriptor(string equipmentId);
        List<EquipmentDescriptor> GetAllEquipments();
        SetDescriptor GetEquipmentSetDescriptor(string croppedSetId);
        SetLevelDescriptor GetEquipmentSetLevelDescriptor(string setLevelId);
        List<SetDescriptor> GetAllEquipmentSets();
        List<EquipmentDescriptor> GetEquipmentDescriptorsByCroppedSetId(string croppedSetId);
        bool IsSameEquipmentSlot(string croppedEquipmentIdFirst, string croppedEquipmentIdSecond);
        MaterialDescriptor GetMaterialDescriptor(string materialUid);
        List<MaterialDescriptor> GetAllMaterials();
        CraftRecipeDescriptor GetCraftRecipeDescriptor(string equipmentItemId);
        List<CraftRecipeDescriptor> GetAllCraftRecipes();
        VipLevelDescriptor GetVipDescriptorByLevel(uint vipLevel);
        List<VipLevelDescriptor> GetVipDescriptors();
        uint GetMaxVipLevel();
        long GetInfluenceByArmyState(ArmyState state);
        ulong GetXpFromKilledUnits(ArmyState state);
        /// <summary>
        /// Overloaded so experience can be computed from a whole ArmyState or from an ArmyDelta.
        /// </summary>
        ulong GetXpFromKilledUnits(ArmyDelta delta);
        UnitKindModificatorsDescriptor GetUnitKindModificator(CombatUnitKind kind);
        UnitKindModificatorsDescriptor GetUnitVulnerabilities(CombatUnitKind kind);
        List<ShopItemDescriptor> GetAllShopItems();
        ShopItemDescriptor GetShopItemById(string id);
        /// <summary>
        /// Uses the bool-and-out pattern: the return value tells whether the id was found, and
        /// shopItem holds the descriptor when it was.
        /// </summary>
        bool TryGetShopItemById(string id, out ShopItemDescriptor shopItem);
        /// <summary>
        /// Returns a signed long, so the modifier between two unit kinds can be negative as well as
        /// positive.
        /// </summary>
        long GetUnitVsUnitModificator(CombatUnitKind attacker, CombatUnitKind target);
        List<AllianceManagementActionType> GetAllowedRolesForRole(AllianceMemberRole role);
        /// <summary>
        /// Takes a list of roles, so one call checks the action against several roles instead of
        /// one.
        /// </summary>
        bool CheckIfRoleHasRightsToPerformAction(List<AllianceMemberRole> roles, AllianceManagementActionType type);
        bool CheckIfBoostReliesOnHeroPresence(BoostKind boostKind);
        GameConstsProvider GetGameConsts();
        AllianceHallKindDescriptor GetAllianceHallKind(AllianceHallId hallId);
        List<AllianceHallKindDescriptor> GetAllAHDescriptors();
        List<HelpEntry> GetHelpList();
        List<YieldPlaceDescriptor> GetYieldPlaceDescriptors(ItemKind itemKind);
        RuinsChars GetRuinCharsByLevel(int level);
        List<SatelliteEventDescriptor> GetAllSatelliteEventDescriptors();
        SatelliteEventDescriptor GetSatelliteEventDescriptor(int descriptorId);
        List<SatelliteEventDescriptor> GetSatelliteEventDescriptorsByType(SatelliteEventType eventType);
        TierPriceData GetPriceDataByTier(PriceTier priceTier);
        Dictionary<BoostKind, ulong> GetPredefinedBoosts();
        int GetNumberOfInvaderPerArea(int invaderKind, int tier);
        /// <summary>
        /// The nested dictionaries hold invader counts under two int keys;
        /// GetNumberOfInvaderPerArea reads a single count by invader kind and tier.
        /// </summary>
        Dictionary<int, Dictionary<int, int>> GetNumberOfInvaders();
        int GetNumberOfRssPerTierArea(KingdomCellGeneratorType generatorType, int tier);
        Dictionary<int, int> GetNumberOfRssForGenerator(KingdomCellGeneratorType generatorType);
        Dictionary<KingdomCellGeneratorType, Dictionary<int, int>> GetNumberOfRssForGenerators();
        HealingBonusData GetHealingBonusByLevel(int playerLevel);
        int GetBiomeForMonster(int monsterKind);
        List<BiomeDescriptor> GetBiomeDescriptors();
        ChestSpinChars GetGachaSpinCharsForSpin(int spinNumber);
        SatelliteDescriptor GetSatelliteDescriptor(int level);
        BiomesManager BiomesManager { get; }
        EarningLoyaltyPointsLimitationList GetEarningLoyaltyPointsLimitations();
        ulong GetLoyaltyPointsRewardForActionType(AllianceActionType allianceActrionType);

        ulong GetPrestigePointsRewardForActionType(AllianceActionType allianceActrionType);
        List<ItemPresentInTheAllianceShop> GetInitialAllianceShopItems();
        ulong GetPrestigePointsPriceForTheItem(ItemId itemId);
        ulong GetLoyaltyPointsPriceForTheItem(ItemId itemId);
        List<BuildingType> GetBuildingPriorities();
        /// <summary>
        /// The out values are plain ints, not NotificationCategoryKind or
        /// NotificationPreferenceKind; both of those enums are int-backed flag enums, so the ints
        /// convert to them with a cast.
        /// </summary>
        bool TryGetPushNotificationCategoryKind(PushNotificationKind pushNotificationKind, out int pushCategory);
        bool TryGetPushNotificationPreferenceKind(PushNotificationKind pushNotificationKind, out int preferenceKind);
        List<CvCFinalReward> GetCvCStageRewards();
        LootBag GetCvCStarterPack();
        List<ReferralReward> GetReferralRewards();
    }
}
