/*
 * Serves game-design descriptor lists from a single in-memory bundle decoded from a compressed
 * byte blob. LoadGD fills it from a cached gd_bundle.bytes in the app's files directory, falling
 * back to the GD/gd_bundle resource shipped with the build. SaveGD decodes newly received bytes
 * into memory and then overwrites that cached file. Most Load methods return the matching property
 * of the decoded bundle, so one of these two calls has to succeed first. A header decoded
 * alongside the bundle supplies the game-data and API versions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Flibustiers.Client.Assets.System.IO.Compression;
using BelneVo.Flibustiers.Common;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.ResourceSystem;
using UnityEngine;

namespace Flibustiers.Client.Assets.System.Scripts.Core.ResourceSystem
{
    public class ClientInternalDataLoader : Flibustiers.Client.Assets.System.Core.ResourceSystem.IClientExternalDataLoader, IExternalDataLoader
    {
        /// <summary>
        /// Stays null until a bundle has been decoded, so the Load methods that read it throw
        /// NullReferenceException when called before a successful LoadGD or SaveGD.
        /// </summary>
        private GDBundle _gdBundle;
        /// <summary>
        /// Header read from the same blob as the bundle. GetGdVersion and GetApiVersion fall back
        /// to 0 and an empty string while it is null.
        /// </summary>
        private GDBundleHeader _gdVersion;

        public ClientInternalDataLoader()
        {
        }

        public List<AllianceRolePermissions> LoadAllianceRoles()
        {
            return _gdBundle.AllianceRoles;
        }
        public List<BoosterDescriptor> LoadBoostItemsDescriptors()
        {
            return _gdBundle.BoostItemsDescriptors;
        }
        public List<CombatUnitDescriptor> LoadCombatUnitRequirements()
        {
            return _gdBundle.CombatUnitRequirements;
        }
        public List<CraftRecipeDescriptor> LoadCraftRecipeDescriptors()
        {
            return _gdBundle.CraftRecipeDescriptors;
        }
        public List<EquipmentDescriptor> LoadEquipmentDescriptors()
        {
            return _gdBundle.EquipmentDescriptors;
        }
        public List<SetDescriptor> LoadEquipmentSetsDescriptors()
        {
            return _gdBundle.EquipmentSetsDescriptors;
        }
        public List<GemDescriptor> LoadGemsDescriptors()
        {
            return _gdBundle.GemsDescriptors;
        }
        public List<HeroLevelDescriptor> LoadHeroDescriptor()
        {
            return _gdBundle.HeroDescriptor;
        }
        public List<BoostKind> LoadHeroReliableBoosts()
        {
            return _gdBundle.HeroReliableBoosts;
        }
        public List<HelpEntry> LoadHelpEnties()
        {
            return _gdBundle.HelpEntries;
        }
        public List<HeroTalentDescriptor> LoadHeroTalentsDescriptors()
        {
            return _gdBundle.HeroTalentsDescriptors;
        }
        public List<BuildingDescriptor> LoadLevelRequirements()
        {
            return _gdBundle.BuildingRequirements;
        }
        public List<LootContainerDescriptor> LoadLootContainers()
        {
            return _gdBundle.LootContainers;
        }
        public List<MaterialDescriptor> LoadMaterialDescriptors()
        {
            return _gdBundle.MaterialDescriptors;
        }
        public List<MonsterDescriptor> LoadMonsterDescriptors()
        {
            return _gdBundle.MonsterDescriptors;
        }
        public List<QuestDescriptor> LoadQuestsDescriptors()
        {
            return _gdBundle.QuestsDescriptors;
        }
        public List<ResearchDescriptor> LoadResearchRequirements()
        {
            return _gdBundle.ResearchRequirements;
        }
        public List<ShopItemDescriptor> LoadShopItemsDescriptors()
        {
            return _gdBundle.ShopItemsDescriptors;
        }
        public List<UnitKindModificatorsDescriptor> LoadUnitKindModificatorDescriptors()
        {
            return _gdBundle.UnitKindModificatorDescriptors;
        }
        public List<VipLevelDescriptor> LoadVipLevelsDescriptors()
        {
            return _gdBundle.VipLevelsDescriptors;
        }
        public List<GeneralConstDescriptor> LoadGameConsts()
        {
            return _gdBundle.Consts;
        }
        public List<AllianceHallKindDescriptor> LoadAHDescriptors()
        {
            return _gdBundle.AHBonuses;
        }
        public List<PushNotificationCategoryData> LoadPushCategories()
        {
            return _gdBundle.PushCategories;
        }
        public List<CvCFinalReward> LoadCvCFinalRewards()
        {
            return _gdBundle.CvCFinalRewards;
        }
        public List<RuinsChars> LoadRuinChars()
        {
            return _gdBundle.RuinChars;
        }
        public List<SatelliteEventDescriptor> LoadSatelliteEventDescriptors()
        {
            return _gdBundle.SatelliteEventDescriptors;
        }
        public List<TierPriceData> LoadStorePrices()
        {
            return _gdBundle.FixedPrices;
        }
        /// <summary>
        /// Predefined boosts, biomes, healing bonuses, alliance action points and yield places are
        /// not taken from the bundle; each call returns a new empty list.
        /// </summary>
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
            return _gdBundle.ChestSpinChars;
        }
        public List<SatelliteDescriptor> LoadSatelliteDescriptors()
        {
            return _gdBundle.SatelliteDescriptors;
        }
        public List<AllianceActionPoint> LoadAllianceActionPoints()
        {
            return new List<AllianceActionPoint>();
        }
        public List<ReferralReward> LoadReferralRewards()
        {
            return _gdBundle.ReferralRewards;
        }
        public List<BuildingType> LoadBuildingPriorities()
        {
            return _gdBundle.BuildingPriorities;
        }
        public long GetGdVersion()
        {
            return _gdVersion == null ? 0 : _gdVersion.GDVersion;
        }
        public string GetApiVersion()
        {
            return _gdVersion == null ? String.Empty : _gdVersion.ApiVersion;
        }

        public List<YieldPlaceDescriptor> LoadYieldPlaceDescriptors()
        {
            return new List<YieldPlaceDescriptor>();
        }

        /// <summary>
        /// Asks the current Unity Android activity, through JNI, for its internal files directory;
        /// if that path is null or empty, Unity's temporary cache path is used. InternalLoadGD and
        /// SaveGD both build gd_bundle.bytes under this directory, so the file saved by one is
        /// found by the other.
        /// </summary>
        private string GetTempPath()
        {
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            string path = currentActivity.Call<AndroidJavaObject>("getFilesDir").Call<string>("getPath");

            if (String.IsNullOrEmpty(path))
            {
                path = Application.temporaryCachePath;
            }
            return path;
        }

        /// <summary>
        /// The inner catch turns any failure on the cached-file path (path lookup, reading or
        /// decoding) into a retry from the resources copy. The outer catch only logs when that
        /// retry fails as well. Exceptions therefore do not leave LoadGD, and a failed bundle read
        /// leaves _gdBundle as it was.
        /// </summary>
        private void InternalLoadGD()
        {
            try
            {
                try
                {
                    string gdBundlePath = Path.Combine(GetTempPath(), "gd_bundle.bytes");
                    if (File.Exists(gdBundlePath))
                    {
                        byte[] bytes = File.ReadAllBytes(gdBundlePath);
                        InternalReadGDFromBytes(bytes);
                    }
                    else
                    {
                        InternalLoadGDFromResources();
                    }
                }
                catch (Exception e)
                {
                    Debug.LogWarning("ERROR on deserialize GD from temp file:" + e.Message);
                    InternalLoadGDFromResources();
                }
            }
            catch (Exception e)
            {
                Debug.LogWarning("ERROR on deserialize GD:" + e.Message);
            }
        }

        /// <summary>
        /// Reads the copy shipped in Resources at GD/gd_bundle; if that asset is missing, nothing
        /// is loaded and nothing is logged.
        /// </summary>
        private void InternalLoadGDFromResources()
        {
            TextAsset textAsset = Resources.Load("GD/gd_bundle") as TextAsset;
            if (textAsset != null)
            {
                InternalReadGDFromBytes(textAsset.bytes);
            }
        }

        /// <summary>
        /// The blob is one compressed stream holding the header and then the bundle, each preceded
        /// by a fixed 32-bit length, so they must be read in this order. Because the header is
        /// assigned first, a failure while reading the bundle leaves the new header alongside the
        /// old bundle.
        /// </summary>
        private void InternalReadGDFromBytes(byte[] bytes)
        {
            using (var memoryStream = new MemoryStream(bytes))
            using (var deflateStream = new GZipStream(memoryStream, CompressionMode.Decompress))
            {
                _gdVersion = OurSerializer.DeserializeWithLengthPrefix<GDBundleHeader>(deflateStream, ProtoBuf.PrefixStyle.Fixed32);
                _gdBundle = OurSerializer.DeserializeWithLengthPrefix<GDBundle>(deflateStream, ProtoBuf.PrefixStyle.Fixed32);
            }
        }

        /// <summary>
        /// Decoding comes first, so bytes that fail to decode throw before the cached file is
        /// touched. After that the file is replaced with the bytes exactly as received, still
        /// compressed, which InternalLoadGD decodes the same way on a later run.
        /// </summary>
        public void SaveGD(byte[] bytes)
        {
            InternalReadGDFromBytes(bytes);
            string path = Path.Combine(GetTempPath(), "gd_bundle.bytes");

            if (File.Exists(path))
            {
                File.Delete(path);
            }

            FileStream fs = File.Create(path);
            fs.Write(bytes, 0, bytes.Length);
            fs.Flush();
            fs.Close();
        }

        public void LoadGD()
        {
            InternalLoadGD();
        }
    }
}
