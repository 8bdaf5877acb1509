/*
 * Loads each table of game data as a list, with one parameterless method per descriptor type. The
 * element types match what IGameDataStorage serves, although the storage exposes some of them in
 * other shapes, such as dictionaries or single objects.
 */
using System.Collections.Generic;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.PushNotifications;

namespace BelneVo.Flibustiers.Common.ResourceSystem
{
    public interface IExternalDataLoader
    {
        List<BuildingDescriptor> LoadLevelRequirements();
        List<ResearchDescriptor> LoadResearchRequirements();
        List<CombatUnitDescriptor> LoadCombatUnitRequirements();
        List<HeroLevelDescriptor> LoadHeroDescriptor();
        List<MonsterDescriptor> LoadMonsterDescriptors();
        List<QuestDescriptor> LoadQuestsDescriptors();
        List<GemDescriptor> LoadGemsDescriptors();
        List<HeroTalentDescriptor> LoadHeroTalentsDescriptors();
        List<MaterialDescriptor> LoadMaterialDescriptors();
        List<YieldPlaceDescriptor> LoadYieldPlaceDescriptors();
        List<CraftRecipeDescriptor> LoadCraftRecipeDescriptors();
        List<EquipmentDescriptor> LoadEquipmentDescriptors();
        List<SetDescriptor> LoadEquipmentSetsDescriptors();
        List<VipLevelDescriptor> LoadVipLevelsDescriptors();
        List<UnitKindModificatorsDescriptor> LoadUnitKindModificatorDescriptors();
        List<ShopItemDescriptor> LoadShopItemsDescriptors();
        List<BoosterDescriptor> LoadBoostItemsDescriptors();
        List<LootContainerDescriptor> LoadLootContainers();
        List<AllianceRolePermissions> LoadAllianceRoles();
        List<BoostKind> LoadHeroReliableBoosts();
        /// <summary>
        /// Constants arrive as a list of GeneralConstDescriptor entries, but IGameDataStorage
        /// returns them as a single GameConstsProvider.
        /// </summary>
        List<GeneralConstDescriptor> LoadGameConsts();
        List<HelpEntry> LoadHelpEnties();
        List<AllianceHallKindDescriptor> LoadAHDescriptors();
        List<RuinsChars> LoadRuinChars();
        List<SatelliteEventDescriptor> LoadSatelliteEventDescriptors();
        List<TierPriceData> LoadStorePrices();
        /// <summary>
        /// Predefined boosts arrive as a list of SimpleBoostValue entries, but IGameDataStorage
        /// returns them as a Dictionary keyed by BoostKind, which allows each kind only once.
        /// </summary>
        List<SimpleBoostValue> LoadPredefinedBoosts();
        List<HealingBonusData> LoadHealingBonuses();
        List<BiomeDescriptor> LoadBiomeDescriptors();
        List<ChestSpinChars> LoadChestSpinChars();
        List<SatelliteDescriptor> LoadSatelliteDescriptors();
        List<AllianceActionPoint> LoadAllianceActionPoints();
        List<BuildingType> LoadBuildingPriorities();
        /// <summary>
        /// Push categories arrive as PushNotificationCategoryData records, while IGameDataStorage
        /// reads them one PushNotificationKind at a time through bool-returning Try methods.
        /// </summary>
        List<PushNotificationCategoryData> LoadPushCategories();
        List<CvCFinalReward> LoadCvCFinalRewards();
        List<ReferralReward> LoadReferralRewards();
    }
}
