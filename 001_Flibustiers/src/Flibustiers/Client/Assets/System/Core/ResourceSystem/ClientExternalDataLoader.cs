/*
 * Supplies game-design descriptor lists to the client by reading one serialized file per data set
 * from disk through OurSerializer. Most Load methods pass a file name to LoadGameData and then
 * return one list property of the container it gives back; LoadGameData goes through
 * LoadBinaryData and substitutes a freshly constructed empty container when the file is absent.
 * Some Load methods return new empty lists without touching disk. The game-data version, save and
 * load members report zero or an empty string, or do nothing. The class has no fields, so every
 * call rereads its file.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Flibustiers.Client.Assets.System.Core.ResourceSystem;
using BelneVo.Flibustiers.Common;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.Descriptors;
using BelneVo.Flibustiers.Common.ResourceSystem;
using UnityEngine;

namespace Flibustiers.Client.Assets.System.Core.ResourceSystem
{
    public class ClientExternalDataLoader : IClientExternalDataLoader, IExternalDataLoader
    {
        public ClientExternalDataLoader()
        {
        }

        public List<BuildingDescriptor> LoadLevelRequirements()
        {
            // Each reading method pairs one file name, either a literal or a Configuration
            // constant, with one container type. The list property read differs per container
            // (Descriptors, List, Items, RewardList and others), so a new data set needs both the
            // name and the container to match how its file was written.
            return LoadGameData<BuildingDescriptorList>("buildings").Descriptors;
        }

        public List<ResearchDescriptor> LoadResearchRequirements()
        {
            return LoadGameData<ResearchesDescriptorsList>("researches").Descriptors;
        }

        public List<DailyQuestTypeDescriptor> LoadDailyQuestDescriptors()
        {
            return LoadGameData<DailyQuestTypeDescriptorList>(Configuration.DailyQuestsFileName).Descriptors;
        }

        public List<CombatUnitDescriptor> LoadCombatUnitRequirements()
        {
            return LoadGameData<CombatUnitDescriptorsList>("combat").Descriptors;
        }

        public List<LootContainerDescriptor> LoadLootContainers()
        {
            return LoadGameData<LootContainersDescriptorsList>("lootcontainers").Descriptors;
        }

        public List<AllianceRolePermissions> LoadAllianceRoles()
        {
            return LoadGameData<AllianceRolePermissionsList>(Configuration.AllianceRolesFileName).List;
        }

        public List<BoostKind> LoadHeroReliableBoosts()
        {
            return LoadGameData<BoostersReliableOnHeroPresenceList>(Configuration.BoostReliabilityMapFileName).List;
        }

        public List<HelpEntry> LoadHelpEnties()
        {
            return LoadGameData<HelpEntriesList>("help").Items;
        }

        public List<HeroLevelDescriptor> LoadHeroDescriptor()
        {
            return LoadGameData<HeroLevelsDescriptorList>("hero").Descriptors;
        }

        public List<MonsterDescriptor> LoadMonsterDescriptors()
        {
            return LoadGameData<MonsterDescriptorList>("monsters").Descriptors;
        }

        public List<QuestDescriptor> LoadQuestsDescriptors()
        {
            return LoadGameData<QuestDescriptorsList>("quests").Descriptors;
        }

        public List<GemDescriptor> LoadGemsDescriptors()
        {
            return LoadGameData<GemDescriptorsList>("gems").Descriptors;
        }

        public List<HeroTalentDescriptor> LoadHeroTalentsDescriptors()
        {
            return LoadGameData<HeroTalentsDescriptorList>("hero_talents").Descriptors;
        }

        public List<MaterialDescriptor> LoadMaterialDescriptors()
        {
            return LoadGameData<MaterialDescriptorList>("materials").MaterialDescriptors;
        }

        public List<CraftRecipeDescriptor> LoadCraftRecipeDescriptors()
        {
            return LoadGameData<CraftRecipeDescriptorList>("item_recipes").CraftRecipeDescriptors;
        }

        public List<EquipmentDescriptor> LoadEquipmentDescriptors()
        {
            return LoadGameData<EquipmentDescriptorList>("equipment_items").Descriptors;
        }

        public List<SetDescriptor> LoadEquipmentSetsDescriptors()
        {
            return LoadGameData<SetDescriptorList>("equipment_sets").Descriptors;
        }

        public List<VipLevelDescriptor> LoadVipLevelsDescriptors()
        {
            return LoadGameData<VipLevelsDescriptorList>("vip_levels").Descriptors;
        }

        public List<UnitKindModificatorsDescriptor> LoadUnitKindModificatorDescriptors()
        {
            return LoadGameData<UnitKindModificatorsDescriptorsList>("damage_modifiers").Descriptors;
        }

        public List<ShopItemDescriptor> LoadShopItemsDescriptors()
        {
            return LoadGameData<ShopItemsDescriptorsList>("shop_items").Descriptors;
        }

        public List<BoosterDescriptor> LoadBoostItemsDescriptors()
        {
            return LoadGameData<BoosterDescriptorsList>("boosters").Descriptors;
        }

        public List<GeneralConstDescriptor> LoadGameConsts()
        {
            return LoadGameData<ConstsList>(Configuration.ConstsFileName).List;
        }

        public List<AllianceHallKindDescriptor> LoadAHDescriptors()
        {
            return LoadGameData<AllianceHallDescriptorsList>(Configuration.AllianceHallBonusesFileName).List;
        }

        /// <summary>
        /// Returns a new empty list on each call without reading a file; the same holds for the
        /// other methods here that are built on new List&lt;&gt;().
        /// </summary>
        public List<PushNotificationCategoryData> LoadPushCategories()
        {
            return new List<PushNotificationCategoryData>();
        }

        public List<CvCFinalReward> LoadCvCFinalRewards()
        {
            return LoadGameData<CvCFinalRewardList>("cvc_final_rewards").RewardList;
        }

        public List<RuinsChars> LoadRuinChars()
        {
            return LoadGameData<RuinsCharsList>(Configuration.RuinCharsFileName).List;
        }

        public List<SatelliteEventDescriptor> LoadSatelliteEventDescriptors()
        {
            return LoadGameData<SatelliteEventDescriptorList>(Configuration.SatelliteEventTypesFileName).List;
        }

        public List<YieldPlaceDescriptor> LoadYieldPlaceDescriptors()
        {
            return new List<YieldPlaceDescriptor>();
        }

        public List<TierPriceData> LoadStorePrices()
        {
            // This file is deserialized straight into a List<TierPriceData> rather than a wrapper,
            // so a missing file yields an empty list.
            return LoadGameData<List<TierPriceData>>(Configuration.FixedPricesFileName);
        }

        public List<SimpleBoostValue> LoadPredefinedBoosts()
        {
            return new List<SimpleBoostValue>();
        }

        public List<BiomeDescriptor> LoadBiomeDescriptors()
        {
            return new List<BiomeDescriptor>();
        }

        public List<HealingBonusData> LoadHealingBonuses()
        {
            return new List<HealingBonusData>();
        }

        public List<ChestSpinChars> LoadChestSpinChars()
        {
            return new List<ChestSpinChars>();
        }

        public List<SatelliteDescriptor> LoadSatelliteDescriptors()
        {
            return LoadGameData<SatelliteDescriptorList>(Configuration.SatelliteDescriptorsFileName).List;
        }

        public List<AllianceActionPoint> LoadAllianceActionPoints()
        {
            return new List<AllianceActionPoint>();
        }

        public List<BuildingType> LoadBuildingPriorities()
        {
            return new List<BuildingType>();
        }

        public List<ReferralReward> LoadReferralRewards()
        {
            return new List<ReferralReward>();
        }

        /// <summary>
        /// The new() constraint lets a missing file produce an empty container instead of null, so
        /// the Load methods never dereference a null container. Deserialization and IO exceptions
        /// are not caught and reach the caller.
        /// </summary>
        private T LoadGameData<T>(string fileName) where T : new()
        {
            var data = LoadBinaryData<T>(fileName);
            return data != null ? data : new T();
        }

        /// <summary>
        /// Resolves the resource by bare file name, dropping both directory and extension:
        /// "data/gd/quests.xml" loads the Resources asset "quests". A missing asset is logged and
        /// yields default(T); otherwise the payload is read with an XmlSerializer for type T.
        /// </summary>
        private T LoadFromXml<T>(string xmlPath)
        {
            var xmlFileName = Path.GetFileNameWithoutExtension(xmlPath);
            var xmlResource = Resources.Load<TextAsset>(xmlFileName);

            if (xmlResource == null)
            {
                Debug.Log($"File {xmlPath} not found in GD directory");
                return default(T);
            }

            var gdStreamReader = new MemoryStream(xmlResource.bytes);
            T result;
            using (var ignoreNamespace = XmlReader.Create(gdStreamReader))
            {
                var serializer = new XmlSerializer(typeof(T));
                result = (T)serializer.Deserialize(ignoreNamespace);
            }
            return result;
        }

        /// <summary>
        /// The path is used as given, so bare names such as "buildings" resolve against the
        /// process's current directory with no extension added.
        /// </summary>
        private T LoadBinaryData_UnityEditor<T>(string path)
        {
            if (!File.Exists(path))
            {
                Debug.Log($"File {path} not found in directory");
                return default(T);
            }
            // FileShare.None makes the open fail with an IOException while another handle has the
            // file open, and that exception is not caught here.
            using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.None))
            {
                return OurSerializer.Deserialize<T>(stream);
            }
        }

        private T LoadBinaryData_Runtime<T>(string path)
        {
            if (!File.Exists(path))
            {
                Debug.Log($"File {path} not found in directory");
                return default(T);
            }
            using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.None))
            {
                return OurSerializer.Deserialize<T>(stream);
            }
        }

        /// <summary>
        /// Application.isPlaying picks the reader: play mode and player builds take the runtime
        /// branch, and the editor outside play mode takes the other. Both log and return default(T)
        /// when the file is absent.
        /// </summary>
        private T LoadBinaryData<T>(string path)
        {
            if (Application.isPlaying)
                return LoadBinaryData_Runtime<T>(path);
            else
                return LoadBinaryData_UnityEditor<T>(path);
        }

        /// <summary>
        /// Writes data with OurSerializer through a write-only stream, creating the file when it
        /// does not exist.
        /// </summary>
        private void SaveBinaryData<T>(string path, T data)
        {
            using (var stream = new FileStream(path, FileMode.OpenOrCreate, FileAccess.Write, FileShare.None))
            {
                OurSerializer.Serialize(stream, data);
            }
        }

        /// <summary>
        /// Keeps no bundle header, so there is no game-data version to report and 0 is returned;
        /// GetApiVersion likewise returns an empty string.
        /// </summary>
        public long GetGdVersion()
        {
            return 0L;
        }

        public string GetApiVersion()
        {
            return string.Empty;
        }

        /// <summary>
        /// Received game-data bytes are discarded and LoadGD does nothing; this loader reads its
        /// files on each Load call instead.
        /// </summary>
        public void SaveGD(byte[] bytes)
        {
        }

        public void LoadGD()
        {
        }
    }
}
