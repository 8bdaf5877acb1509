/*
 * Gathers fixed game-design values into one static class. Scalar limits and timers are
 * compile-time consts, and the lookup tables are built once when the type first initializes.
 * BoostsMap tags each boost kind with BoostUsageMap flags, packed by the private b helper from
 * five 0/1 switches. PredefinedBoosts gives starting values, two of them reusing consts above
 * (FreeTimerValue gets InitialFreeTimerValue, 300; LandmarkMaxAmount gets
 * AmountOfUnlockedLandmarksPerCard, 10). Every table is a mutable collection behind a readonly
 * reference, so an edit by any caller is shared process-wide. No calls must happen in any order.
 */
using System;
using System.Collections.Generic;
using BelneVo.Flibustiers.Common.Api;

namespace BelneVo.Flibustiers.Common.GD
{
    /// <summary>
    /// Consts of the game design.
    /// </summary>
    public static class GDConsts
    {
        /// <summary>
        /// Like every const in this class, the value 20 is copied into each assembly that reads it
        /// when that assembly is compiled. Editing it therefore only reaches callers after they are
        /// rebuilt, whereas the static readonly fields further down are read at run time. The code
        /// gives no unit for it, unlike the neighbouring cell gap and map size values. As an int
        /// const it can appear in other constant expressions, attribute arguments and switch
        /// labels, just as InitialFreeTimerValue is reused inside PredefinedBoosts.
        /// </summary>
        public const int NpcSpawnRadius = 20;
        /// <summary>
        /// The gap between deposits in cells.
        /// </summary>
        public const int CampaignDepositSpawnGap = 2;
        /// <summary>
        /// Number of alliances per cvc entrance group.
        /// </summary>
        public const int CvCNumberOfAlliancesPerGroup = 8;
        /// <summary>
        /// Max tier a building can include.
        /// </summary>
        public const int MaxTier = 6;
        /// <summary>
        /// Number of items to load in the huge score table.
        /// </summary>
        public const int TopScoreItems = 1000;
        /// <summary>
        /// Number of loyalty points per cheat helping request.
        /// </summary>
        public const int LoyaltyPointsPerHelpAsCheat = 10000;
        /// <summary>
        /// The kingdom phisical map width.
        /// </summary>
        public const int KingdomMapWidth = 512;
        /// <summary>
        /// The kingdom phisical map height.
        /// </summary>
        public const int KingdomMapHeight = 1024;
        /// <summary>
        /// The max avatar id.
        /// </summary>
        public const uint MaxAvatarId = 9;
        /// <summary>
        /// The max hero avatar ID.
        /// </summary>
        public const uint MaxHeroAvatarId = 11;
        /// <summary>
        /// Max value of hero's energy.
        /// </summary>
        public const uint HeroEnergyMaxValue = 50000;
        /// <summary>
        /// Amount of gold for facebook login logic
        /// </summary>
        public const uint FacebookLoginRewardInGold = 1000;
        /// <summary>
        /// Initial value for avatar picking free timer in seconds.
        /// </summary>
        public const int InitialFreeTimerValue = 5 * 60;
        /// <summary>
        /// Max number of triggered offers over period.
        /// </summary>
        public const int MaxTriggeredOffersPerPeriod = 3;
        /// <summary>
        /// Turnover period of triggered spesial offers.
        /// </summary>
        public const int TriggeredOffersResetPeriod = 1; // day
        /// <summary>
        /// Delay of spesial offers for newbie city.
        /// </summary>
        public const int TriggeredOfferNewbieDelay = 20; // minutes
        /// <summary>
        /// Delay of spesial offers for losers city.
        /// </summary>
        public const int TriggeredOfferDefenseDelay = 20; // minutes
        /// <summary>
        /// Delay of spesial offers after citadel upgrade.
        /// </summary>
        public const int TriggeredOfferCitadelDelay = 20; // minutes
        /// <summary>
        /// The ratio of total spent gold in last period and max offer rewards.
        /// </summary>
        public const int TriggeredOfferGoldSpentPercent = 50;
        /// <summary>
        /// Materials to combine in the Alative.
        /// </summary>
        public const int MaterialAmountToCombine = 4;
        /// <summary>
        /// The newbie city level.
        /// </summary>
        public const int NewbieCityLevel = 6;
        /// <summary>
        /// The city level condition for putting city into newbie protection zone (n = 0).
        /// </summary>
        public const int InactiveCityLevel = 3;
        /// <summary>
        /// The city inactivity attacks limit (in days).
        /// </summary>
        public const int InactiveCityDays = 10;
        /// <summary>
        /// The default amount of landmark slots unlocked for each player.
        /// </summary>
        public const int InitialAmountOfUnlockedSlots = 2;
        /// <summary>
        /// The max amount of landmark slots unlocked for each player.
        /// </summary>
        public const int MaxAmountOfUnlockedSlots = 50;
        /// <summary>
        /// The minimal target city level required to initiate join attack.
        /// </summary>
        public const int MinimalTargetCityLevelRequirementToInitiateJointAttack = 15;
        /// <summary>
        /// The minimal relative part of troops required to start joint attack.
        /// </summary>
        public const double MinimalRelativePartOfTroopsRequiredToStartJointAttack = 0.25;
        /// <summary>
        /// The max battle rounds amount.
        /// </summary>
        public const int MaxBattleRounds = 20;
        /// <summary>
        /// Gold price of the alliance.
        /// </summary>
        public const long AllianceCreationGoldPrice = 1 * 1000;
        /// <summary>
        /// The tutorial resources yeild.
        /// </summary>
        public const long TutorialResourceYieldCount = 100;
        /// <summary>
        /// The help effectiveness for alliance.
        /// </summary>
        public const double AllianceHelpSpeedUpPercent = 0.01; // 1%
        /// <summary>
        /// The energy regeneration per minute.
        /// </summary>
        public const double HeroEnergyRegenerationPerMinuteBase = 30d / 10;
        /// <summary>
        /// Ebnergy cast for a fight.
        /// </summary>
        public const long HeroEnergyCostBase = 3 * 100;
        /// <summary>
        /// The base attack value.
        /// </summary>
        public const long HeroAttackBase = 5 * 100;
        /// <summary>
        /// The sustained attack chance.
        /// </summary>
        public const double HeroSustainedAttackPercent = 15d / 100d;
        /// <summary>
        /// The hero sustained attacks travele time (1hour).
        /// </summary>
        public const long HeroSustainedAttackDurationTicks = TimeSpan.TicksPerHour;
        /// <summary>
        /// The critical strike multiplyer.
        /// </summary>
        public const long HeroCriticalDamageMultiplier = 3;
        /// <summary>
        /// The hero initial moving speed.
        /// </summary>
        public const long HeroMovingSpeedBase = 100;
        /// <summary>
        /// The trade convoy speed.
        /// </summary>
        public const long TradeConvoySpeedBase = 50;
        /// <summary>
        /// Percent of troops that should survive in each battle to make further recover easier.
        /// </summary>
        public const double PercentOfTroopsThatShouldSurviveInBattle = 0.2;
        /// <summary>
        /// The percent of resurection price to heal.
        /// </summary>
        public const ulong HealCostPercents = 60;
        /// <summary>
        /// The percent of resurection price to resurrect.
        /// </summary>
        public const ulong ResurrectCostPercents = 60;
        /// <summary>
        /// The percent of resurection heal time to heal.
        /// </summary>
        public const ulong HealTimePercents = 60;
        /// <summary>
        /// The hero battle xp factor.
        /// </summary>
        public const double TroopKillXpMultiplier = 1.25;
        /// <summary>
        /// Allowed alliance size.
        /// </summary>
        public const int AllianceSize = 50;
        /// <summary>
        /// Thirty seconds, held as a plain int count of seconds rather than a TimeSpan. A caller
        /// converts it before use, for example TimeSpan.FromSeconds(30), or 30 * 1000 = 30000 for
        /// an API that takes milliseconds. It is three times MapOperationTimeoutInSeconds below.
        /// The two are separate literals with no link between them, so changing one leaves the
        /// other and any ratio between them untouched.
        /// </summary>
        public const int AllianceOperationTimeoutInSeconds = 30;
        /// <summary>
        /// Ten seconds, again as an int count of seconds. In ticks this is 10 *
        /// TimeSpan.TicksPerSecond = 10 * 10,000,000 = 100,000,000. The value must stay positive if
        /// it is passed to TimeSpan.FromSeconds and then used as a wait, since a negative span is
        /// rejected by most .NET timeout parameters. Keeping the unit in the name means every
        /// conversion has to happen at the point of use.
        /// </summary>
        public const int MapOperationTimeoutInSeconds = 10;
        /// <summary>
        /// The max quest marks for common user.
        /// </summary>
        public const int UserQuestValue = 5;
        /// <summary>
        /// The max quest marks for clan.
        /// </summary>
        public const int AllianceQuestValue = 3;
        /// <summary>
        /// The max quest marks for VIP user.
        /// </summary>
        public const int VipQuestValue = 3;
        /// <summary>
        /// Reports pool for artisan and gunpowder unit cards.
        /// </summary>
        public const int AllianceReportPoolSize = 100;
        /// <summary>
        /// The amount of unlocked landmark slots given by card assignment
        /// </summary>
        public const ulong AmountOfUnlockedLandmarksPerCard = 10;
        /// <summary>
        /// The pool capacity of the wall messages.
        /// </summary>
        public const int WallMessagePoolSize = 20;
        /// <summary>
        /// The page size of the watch tower.
        /// </summary>
        public const int WatchTowerPageSize = 50;
        /// <summary>
        /// The d suffix makes 1d / 4 a double division, folded at compile time to 0.25. Written as
        /// 1 / 4 it would be integer division and give 0. The stored value is a fraction of one,
        /// not 25. That is the same scale AllianceHelpSpeedUpPercent uses for 1% (0.01) and
        /// MinimalRelativePartOfTroopsRequiredToStartJointAttack uses for 0.25. A caller wanting a
        /// number out of 100 multiplies by 100: 0.25 * 100 = 25.
        /// </summary>
        public const double SpecialOfferMultiplierDecrementPercentage = 1d / 4;

        /// <summary>
        /// The facebook users prefix.
        /// </summary>
        public const string FBPrefix = "fb";
        /// <summary>
        /// The Google Play users prefix.
        /// </summary>
        public const string GPSPrefix = "gp";
        /// <summary>
        /// The Game Centre users prefix.
        /// </summary>
        public const string GCPrefix = "gc";
        /// <summary>
        /// The MRG users prefix.
        /// </summary>
        public const string MRGPrefix = "mrg_";
        /// <summary>
        /// The Odnoklassniki users prefix.
        /// </summary>
        public const string OKPrefix = "ok_";
        /// <summary>
        /// The MRGWebGL users prefix.
        /// </summary>
        public const string MRGWebGLPrefix = "mrgwebgl_";
        /// <summary>
        /// The VKWebGL users prefix.
        /// </summary>
        public const string VKWebGLPrefix = "vkwebgl_";

        /// <summary>
        /// TimeSpan is a struct and cannot be a C# const, so this is a static field assigned during
        /// type initialization. TimeSpan.FromDays(7) is 7 × 864,000,000,000 = 6,048,000,000,000
        /// ticks, and wrapping those ticks in a new TimeSpan gives the same seven-day span. The
        /// field has no readonly modifier, so any code can assign a new span, and every later
        /// reader in the process sees it. Static initializers here run top to bottom, so a field
        /// that reads another static field must stay after it, as the product map does with the
        /// bank prefix.
        /// </summary>
        public static System.TimeSpan MonsterHideoutExpirationSpan = new System.TimeSpan(TimeSpan.FromDays(7).Ticks);

        #region Bank consts

        /// <summary>
        /// The bank item categories prefix.
        /// </summary>
        public static readonly string BankItemsprefix = "com.dorbero.piratesails";
        /// <summary>
        /// The apple bundle produce id.
        /// </summary>
        public static readonly string AppleBundleId = "com.dorbero.piratesails";
        #endregion

        /// <summary>
        /// The food weight
        /// </summary>
        public static readonly ulong FoodWeight = 1;
        /// <summary>
        /// The gold weight
        /// </summary>
        public static readonly ulong GoldWeight = 100;
        /// <summary>
        /// The gathering speed to seconds modifier.
        /// </summary>
        public static readonly double GatheringSpeedToSecondsModifier = 100;

        #region Boosts consts

        /// <summary>
        /// The predefined boosts.<br/>
        /// Note: These are the boosts that have non-zero value. All other boosts are assumed to have 0.
        /// </summary>
        public static readonly Dictionary<BoostKind, ulong> PredefinedBoosts =
            new Dictionary<BoostKind, ulong>
                {
                    {BoostKind.MarchesNumberValue, 0},
                    {BoostKind.HeroCriticalHitChancePercent, 0},
                    {BoostKind.HeroEnergyMaxValue, 1000},
                    {BoostKind.MonsterAttackLevelValue, 0},
                    {BoostKind.IronProductionByBuildingsPerHourValue, 0},
                    {BoostKind.StoneProductionByBuildingsPerHourValue, 0},
                    {BoostKind.WoodProductionByBuildingsPerHourValue, 0},
                    {BoostKind.FoodProductionByBuildingsPerHourValue, 0},
                    {BoostKind.SilverProductionByBuildingsPerHourValue, 0},
                    {BoostKind.ArmyUpkeepValue, 0},
                    {BoostKind.TrainCapacityValue, 0},
                    {BoostKind.BeastsTrainCapacityValue, 0},
                    {BoostKind.BeastsMaxSizeInMarchValue, 0},
                    {BoostKind.BeastsMaxAliveNumberValue, 0},
                    {BoostKind.MarchCapacityValue, 0},
                    {BoostKind.HospitalCapacityValue, 0},
                    {BoostKind.ResourceHelpCapacityValue, 0},
                    {BoostKind.ClanHelpSlotsValue, 0},
                    {BoostKind.TroopCapacityValue, 0},
                    {BoostKind.WallDefencePercent, 0},
                    {BoostKind.HeroSustainedAttacksNumberValue, 1},
                    {BoostKind.HeroSpeedPercent, 0},
                    {BoostKind.ArmyUpkeepReductionPercent, 0},
                    {BoostKind.FreeTimerValue, InitialFreeTimerValue},
                    {BoostKind.ExtraQuestsValue, 0},
                    {BoostKind.ClanExtraQuestsValue, 0},
                    {BoostKind.VipExtraQuestsValue, 0},
                    {BoostKind.AutoCompleteQuestsFlag, 0},
                    {BoostKind.AutoCompleteClanQuestsFlag, 0},
                    {BoostKind.AutoCompleteVipQuestsFlag, 0},
                    {BoostKind.VipIconFlag, 0},
                    {BoostKind.TroopsInJointAttackValue, 0},
                    {BoostKind.ItemTierUnlock, 0},
                    {BoostKind.SetTierUnlock, 0},
                    {BoostKind.LandmarkMaxAmount, AmountOfUnlockedLandmarksPerCard}
                };
        #endregion

        #region Equipment consts

        /// <summary>
        /// The equipment simple rarity to gem slots map
        /// </summary>
        public static readonly Dictionary<ItemRarityKind, int> EquipmentRarityToGemSlotsMap =
            new Dictionary<ItemRarityKind, int>
                {
                    {ItemRarityKind.Simple, 1},
                    {ItemRarityKind.Usual, 1},
                    {ItemRarityKind.Unusual, 2},
                    {ItemRarityKind.Rare, 2},
                    {ItemRarityKind.Epic, 3},
                    {ItemRarityKind.Legendary, 4}
                };

        #endregion

        /// <summary>
        /// The appliable cards.
        /// </summary>
        public static readonly HashSet<ItemKind> AppliableCards = new HashSet<ItemKind>
            {
                ItemKind.Card_VIP,
                ItemKind.Card_VIP_Trial,
                ItemKind.Card_Warlord,
                ItemKind.CardHeroEnergy,
                ItemKind.Card_Artisan_Tier1,
                ItemKind.Card_Artisan_Tier2,
                ItemKind.Card_Artisan_Tier3,
                ItemKind.Card_Artisan_Tier4,
                ItemKind.Card_Artisan_Tier5,
                ItemKind.Card_Artisan_Tier6,
                ItemKind.Card_Fortifier,
                ItemKind.Card_Secret_Society_Follower,
                ItemKind.Card_Quarrelsome_Irritator,
                ItemKind.Card_Gunpowder_Tier1,
                ItemKind.Card_Gunpowder_Tier2,
                ItemKind.Card_Gunpowder_Tier3,
                ItemKind.Card_Gunpowder_Tier4,
                ItemKind.Card_Gunpowder_Tier5,
                ItemKind.Card_Gunpowder_Tier6,
                ItemKind.Card_Penpal_Club,
            };

        /// <summary>
        /// Maps each boost kind to the BoostUsageMap flags telling whether it depends on the hero
        /// and which battle reports show it. Each value is packed by b from five 0/1 arguments. For
        /// example, InfantryDefencePercent gets b(1, 1, 1, 0, 1) = 1 + 2 + 4 + 0 + 16 = 23, that
        /// is, hero-dependent and shown in field, siege and espionage reports. A kind missing from
        /// the table throws KeyNotFoundException through the indexer, and TryGetValue returns false
        /// for it. A duplicate key in this initializer throws ArgumentException while the type
        /// initializes. That would surface as TypeInitializationException on the first access to
        /// any static member of GDConsts.
        /// </summary>
        public static readonly Dictionary<BoostKind, BoostUsageMap> BoostsMap =
            new Dictionary<BoostKind, BoostUsageMap>
                {
                    {
                        BoostKind.BuildingSpeedPercent,
                        b(0, 0, 0, 0, 0)
                    },
                    {
                        BoostKind.SpySpeedPercent,
                        b(0, 0, 0, 0, 1)
                    },
                    {
                        BoostKind.SpiesAttackPercent,
                        b(0, 0, 0, 0, 1)
                    },
                    {
                        BoostKind.SpiesDefencePercent,
                        b(0, 0, 0, 0, 1)
                    },
                    {
                        BoostKind.TrainSpeedPercent,
                        b(0, 0, 0, 0, 1)
                    },
                    {
                        BoostKind.InfantryDefencePercent,
                        b(1, 1, 1, 0, 1)
                    },
                    {
                        BoostKind.InfantryAttackPercent,
                        b(1, 1, 1, 0, 1)
                    },
                    {
                        BoostKind.ArchersDefencePercent,
                        b(1, 1, 1, 0, 1)
                    },
                    {
                        BoostKind.ArchersAttackPercent,
                        b(1, 1, 1, 0, 1)
                    },
                    {
                        BoostKind.BeastsDefencePercent,
                        b(1, 1, 1, 0, 1)
                    },
                    {
                        BoostKind.BeastsAttackPercent,
                        b(1, 1, 1, 0, 1)
                    },
                    {
                        BoostKind.SiegeDefencePercent,
                        b(1, 1, 1, 0, 1)
                    },
                    {
                        BoostKind.SiegeAttackPercent,
                        b(1, 1, 1, 0, 1)
                    },
                    {
                        BoostKind.CavalryDefencePercent,
                        b(1, 1, 1, 0, 1)
                    },
                    {
                        BoostKind.CavalryAttackPercent,
                        b(1, 1, 1, 0, 1)
                    },
                    {
                        BoostKind.InfantryT1CostPercent,
                        b(0, 0, 0, 0, 0)
                    },
                    {
                        BoostKind.ArchersT1CostPercent,
                        b(0, 0, 0, 0, 0)
                    },
                    {
                        BoostKind.CavalryT1CostPercent,
                        b(0, 0, 0, 0, 0)
                    },
                    {
                        BoostKind.BeastsT1CostPercent,
                        b(0, 0, 0, 0, 0)
                    },
                    {
                        BoostKind.SiegeT1CostPercent,
                        b(0, 0, 0, 0, 0)
                    },
                    {
                        BoostKind.SpiesT1CostPercent,
                        b(0, 0, 0, 0, 0)
                    },
                    {
                        BoostKind.InfantryT2CostPercent,
                        b(0, 0, 0, 0, 0)
                    },
                    {
                        BoostKind.ArchersT2CostPercent,
                        b(0, 0, 0, 0, 0)
                    },
                    {
                        BoostKind.CavalryT2CostPercent,
                        b(0, 0, 0, 0, 0)
                    },
                    {
                        BoostKind.BeastsT2CostPercent,
                        b(0, 0, 0, 0, 0)
                    },
                    {
                        BoostKind.SiegeT2CostPercent,
                        b(0, 0, 0, 0, 0)
                    },
                    {
                        BoostKind.SpiesT2CostPercent,
                        b(0, 0, 0, 0, 0)
                    },
                    {
                        BoostKind.InfantryT3CostPercent,
                        b(0, 0, 0, 0, 0)
                    },
                    {
                        BoostKind.ArchersT3CostPercent,
                        b(0, 0, 0, 0, 0)
                    },
                    {
                        BoostKind.CavalryT3CostPercent,
                        b(0, 0, 0, 0, 0)
                    },
                    {
                        BoostKind.BeastsT3CostPercent,
                        b(0, 0, 0, 0, 0)
                    },
                    {
                        BoostKind.SiegeT3CostPercent,
                        b(0, 0, 0, 0, 0)
                    },
                    {
                        BoostKind.SpiesT3CostPercent,
                        b(0, 0, 0, 0, 0)
                    },
                    {
                        BoostKind.InfantryT4CostPercent,
                        b(0, 0, 0, 0, 0)
                    },
                    {
                        BoostKind.ArchersT4CostPercent,
                        b(0, 0, 0, 0, 0)
                    },
                    {
                        BoostKind.CavalryT4CostPercent,
                        b(0, 0, 0, 0, 0)
                    },
                    {
                        BoostKind.BeastsT4CostPercent,
                        b(0, 0, 0, 0, 0)
                    },
                    {
                        BoostKind.SiegeT4CostPercent,
                        b(0, 0, 0, 0, 0)
                    },
                    {
                        BoostKind.SpiesT4CostPercent,
                        b(0, 0, 0, 0, 0)
                    },
                    {
                        BoostKind.MarchesNumberValue,
                        b(0, 0, 0, 0, 0)
                    },
                    {
                        BoostKind.MarchSpeedPercent,
                        b(1, 0, 0, 0, 0)
                    },
                    {
                        BoostKind.OverallSpeedPercent,
                        b(1, 0, 0, 0, 0)
                    },
                    {
                        BoostKind.MarchCapacityPercent,
                        b(0, 0, 0, 0, 0)
                    },
                    {
                        BoostKind.UnitsCapacityPercent,
                        b(0, 0, 0, 0, 0)
                    },
                    {
                        BoostKind.MiningSpeedPercent,
                        b(0, 0, 0, 0, 0)
                    },
                    {
                        BoostKind.GoldMiningSpeedPercent,
                        b(0, 0, 0, 0, 0)
                    },
                    {
                        BoostKind.MonsterAttackLevelValue,
                        b(0, 0, 0, 1, 0)
                    },
                    {
                        BoostKind.MonstersDefenceDebufPercent,
                        b(1, 0, 0, 1, 0)
                    },
                    {
                        BoostKind.HeroEnergyRegenerationPercent,
                        b(1, 0, 0, 0, 0)
                    },
                    {
                        BoostKind.HeroSpeedPercent,
                        b(1, 0, 0, 0, 0)
                    },
                    {
                        BoostKind.HeroCriticalHitChancePercent,
                        b(1, 0, 0, 1, 0)
                    },
                    {
                        BoostKind.HeroEnergyCostPercent,
                        b(0, 0, 0, 0, 0)
                    },
                    {
                        BoostKind.HeroSustainedAttacksNumberValue,
                        b(0, 0, 0, 0, 0)
                    },
                    {
                        BoostKind.HeroHealthRegenerationPercent,
                        b(1, 0, 0, 0, 0)
                    },
                    {
                        BoostKind.HeroAttackPercent,
                        b(1, 0, 0, 1, 0)
                    },
                    {
                        BoostKind.HeroEnergyMaxValue,
                        b(0, 0, 0, 0, 0)
                    },
                    {
                        BoostKind.UnitsHealingSpeedPercent,
                        b(0, 0, 0, 0, 0)
                    },
                    {
                        BoostKind.UnitsAttackPercent,
                        b(1, 1, 1, 0, 1)
                    },
                    {
                        BoostKind.UnitsHealthPercent,
                        b(1, 1, 1, 0, 1)
                    },
                    {
                        BoostKind.UnitsDefencePercent,
                        b(1, 1, 1, 0, 1)
                    },
                    {
                        BoostKind.UnitsTrainQueueSizePercent,
                        b(0, 0, 0, 0, 0)
                    },
                    {
                        BoostKind.ResearchSpeedPercent,
                        b(0, 0, 0, 0, 0)
                    },
                    {
                        BoostKind.IronProductionSpeedPercent,
                        b(0, 0, 0, 0, 0)
                    },
                    {
                        BoostKind.StoneProductionSpeedPercent,
                        b(0, 0, 0, 0, 0)
                    },
                    {
                        BoostKind.WoodProductionSpeedPercent,
                        b(0, 0, 0, 0, 0)
                    },
                    {
                        BoostKind.FoodProductionSpeedPercent,
                        b(0, 0, 0, 0, 0)
                    },
                    {
                        BoostKind.SilverProductionSpeedPercent,
                        b(0, 0, 0, 0, 0)
                    },
                    {
                        BoostKind.ResourceProductionSpeedPercent,
                        b(0, 0, 0, 0, 0)
                    },
                    {
                        BoostKind.IronProductionByBuildingsPerHourValue,
                        b(0, 0, 0, 0, 0)
                    },
                    {
                        BoostKind.StoneProductionByBuildingsPerHourValue,
                        b(0, 0, 0, 0, 0)
                    },
                    {
                        BoostKind.WoodProductionByBuildingsPerHourValue,
                        b(0, 0, 0, 0, 0)
                    },
                    {
                        BoostKind.FoodProductionByBuildingsPerHourValue,
                        b(0, 0, 0, 0, 0)
                    },
                    {
                        BoostKind.SilverProductionByBuildingsPerHourValue,
                        b(0, 0, 0, 0, 0)
                    },
                    {
                        BoostKind.ArmyUpkeepValue,
                        b(0, 0, 0, 0, 0)
                    },
                    {
                        BoostKind.ArmyUpkeepReductionPercent,
                        b(0, 0, 0, 0, 0)
                    },
                    {
                        BoostKind.TrainCapacityValue,
                        b(0, 0, 0, 0, 0)
                    },
                    {
                        BoostKind.BeastsTrainCapacityValue,
                        b(0, 0, 0, 0, 0)
                    },
                    {
                        BoostKind.CraftingSpeedPercent,
                        b(0, 0, 0, 0, 0)
                    },
                    {
                        BoostKind.MarchCapacityValue,
                        b(0, 0, 0, 0, 0)
                    },
                    {
                        BoostKind.FuseSpeedPercent,
                        b(0, 0, 0, 0, 0)
                    },
                    {
                        BoostKind.XPBonusPercent,
                        b(0, 0, 0, 1, 0)
                    },
                    {
                        BoostKind.HospitalCapacityValue,
                        b(0, 0, 0, 0, 0)
                    },
                    {
                        BoostKind.ResourceHelpCapacityValue,
                        b(0, 0, 0, 0, 0)
                    },
                    {
                        BoostKind.HealTimePercent,
                        b(0, 0, 0, 0, 0)
                    },
                    {
                        BoostKind.RessurectionCostPercent,
                        b(0, 0, 0, 0, 0)
                    },
                    {
                        BoostKind.ResourcesProtectionValue,
                        b(0, 0, 0, 0, 0)
                    },
                    {
                        BoostKind.ClanHelpSlotsValue,
                        b(0, 0, 0, 0, 0)
                    },
                    {
                        BoostKind.TroopCapacityValue,
                        b(0, 0, 0, 0, 0)
                    },
                    {
                        BoostKind.WallDefencePercent,
                        b(0, 0, 0, 0, 0)
                    },
                    {
                        BoostKind.GemMaxFuseRarityValue,
                        b(0, 0, 0, 0, 0)
                    },
                    {
                        BoostKind.FreeTimerValue,
                        b(0, 0, 0, 0, 0)
                    },
                    {
                        BoostKind.ExtraQuestsValue,
                        b(0, 0, 0, 0, 0)
                    },
                    {
                        BoostKind.AutoCompleteQuestsFlag,
                        b(0, 0, 0, 0, 0)
                    },
                    {
                        BoostKind.AutoCompleteClanQuestsFlag,
                        b(0, 0, 0, 0, 0)
                    },
                    {
                        BoostKind.VipExtraQuestsValue,
                        b(0, 0, 0, 0, 0)
                    },
                    {
                        BoostKind.AutoCompleteVipQuestsFlag,
                        b(0, 0, 0, 0, 0)
                    },
                    {
                        BoostKind.VipIconFlag,
                        b(0, 0, 0, 0, 0)
                    },
                    {
                        BoostKind.AttackImmuneFlag,
                        b(0, 0, 0, 0, 0)
                    },
                    {
                        BoostKind.HeroCopyFlag,
                        b(0, 0, 0, 0, 0)
                    },
                    {
                        BoostKind.TroopsInJointAttackValue,
                        b(0, 0, 0, 0, 0)
                    },
                    {
                        BoostKind.SilverProtectionValue,
                        b(0, 0, 0, 0, 0)
                    },
                    {
                        BoostKind.ClanExtraQuestsValue,
                        b(0, 0, 0, 0, 0)
                    },
                    {
                        BoostKind.ConvoySpeedPercent,
                        b(0, 0, 0, 0, 0)
                    },
                    {
                        BoostKind.TaxPercent,
                        b(0, 0, 0, 0, 0)
                    },
                    {
                        BoostKind.WatchTowerRangeValue,
                        b(0, 0, 0, 0, 0)
                    },
                    {
                        BoostKind.BeastsMaxSizeInMarchValue,
                        b(0, 0, 0, 0, 0)
                    },
                    {
                        BoostKind.BeastsMaxAliveNumberValue,
                        b(0, 0, 0, 0, 0)
                    },
                    {
                        BoostKind.ItemTierUnlock,
                        b(0, 0, 0, 0, 0)
                    },
                    {
                        BoostKind.SetTierUnlock,
                        b(0, 0, 0, 0, 0)
                    },
                    {
                        BoostKind.LandmarkMaxAmount,
                        b(0, 0, 0, 0, 0)
                    }
                };

        /// <summary>
        /// The Flags attribute marks the members as bits that combine with bitwise OR. ToString
        /// then lists the set names, so 23 prints as ReliableOnHeroPresence,
        /// IncludedInFieldBattleReport, IncludedInSiegeBattleReport, IncludedInEspionageReport.
        /// Every named member is a distinct power of two, which keeps combinations unambiguous. To
        /// test a single flag, use value &amp; flag, compared with flag, or HasFlag(flag). Any new
        /// member must take the next free power of two (32), and b must gain a matching shifted
        /// argument. Otherwise no map entry can ever set the new flag.
        /// </summary>
        [Flags]
        public enum BoostUsageMap
        {
            /// <summary>
            /// Zero is the result of b(0, 0, 0, 0, 0), which most entries in BoostsMap use. It
            /// means the boost neither depends on the hero nor appears in any report.
            /// Enum.HasFlag(None) returns true for every value, because it checks that all bits of
            /// the argument are set and zero has no bits. Testing for "no flags" has to compare the
            /// whole value with None instead.
            /// </summary>
            None = 0,
            /// <summary>
            /// Bit 0, value 1. It is filled from the first argument of b, which is added without a
            /// shift. Boosts such as MarchSpeedPercent set only this bit: b(1, 0, 0, 0, 0) = 1. So
            /// they depend on the hero but appear in no report.
            /// </summary>
            ReliableOnHeroPresence = 1,
            /// <summary>
            /// Bit 1, value 2. It is filled from the second argument of b shifted left by one, so
            /// an argument of 1 becomes 2. In the current table this bit is set only together with
            /// bits 0, 2 and 4, on the unit attack, defence and health boosts.
            /// </summary>
            IncludedInFieldBattleReport = 2,
            /// <summary>
            /// Bit 2, value 4. It is filled from the third argument of b shifted left by two, so an
            /// argument of 1 becomes 4. It is set on exactly the same entries as the field-battle
            /// bit above.
            /// </summary>
            IncludedInSiegeBattleReport = 4,
            /// <summary>
            /// Bit 3, value 8. It is filled from the fourth argument of b shifted left by three.
            /// HeroCriticalHitChancePercent gets b(1, 0, 0, 1, 0) = 1 + 8 = 9, marking it as
            /// hero-dependent and shown in monster reports. MonsterAttackLevelValue and
            /// XPBonusPercent set this bit alone, giving 8.
            /// </summary>
            IncludedInMonsterReport = 8,
            /// <summary>
            /// Bit 4, value 16. It is filled from the fifth argument of b shifted left by four. The
            /// spy speed, spy attack, spy defence and train speed boosts set only this bit, b(0, 0,
            /// 0, 0, 1) = 16. The unit combat boosts set it alongside bits 0, 1 and 2 for a total
            /// of 23.
            /// </summary>
            IncludedInEspionageReport = 16
        }

        /// <summary>
        /// Packs five switches into one BoostUsageMap, in the order the enum declares its bits, so
        /// each table row reads as a row of 0s and 1s. Within this class only the BoostsMap
        /// initializer calls it. Being a method, it does not depend on the order of static field
        /// initialization. Each argument must be 0 or 1, because the parts are added rather than
        /// masked. A 2 in the first slot would land on bit 1 and set IncludedInFieldBattleReport
        /// instead of its own flag.
        /// </summary>
        private static BoostUsageMap b(int reliableOnHeroPresence,
            int includedInFieldBattleReport,
            int includedInSiegeBattleReport,
            int includedInMonsterReport,
            int includedInEspionageReport)
        {
            // The explicit cast turns the int sum into the enum without any range check. Any
            // combination of the five bits, 0 through 31, is accepted as is. Addition gives the
            // same result as OR here, because each term occupies its own bit when the arguments
            // are 0 or 1. For example, MonstersDefenceDebufPercent passes (1, 0, 0, 1, 0), giving
            // 1 + (1 << 3) = 1 + 8 = 9, which equals ReliableOnHeroPresence |
            // IncludedInMonsterReport.
            return (BoostUsageMap) (
                reliableOnHeroPresence
                + (includedInFieldBattleReport << 1)
                + (includedInSiegeBattleReport << 2)
                + (includedInMonsterReport << 3)
                + (includedInEspionageReport << 4)
                );
        }

        /// <summary>
        /// The unit to disable cost boot map.
        /// </summary>
        public static readonly Dictionary<string, BoostKind> UnitToCostReduceMap =
            new Dictionary<string, BoostKind>
                {
                    {"Beasts1", BoostKind.BeastsT1CostPercent},
                    {"Infantry1", BoostKind.InfantryT1CostPercent},
                    {"Cavalry1", BoostKind.CavalryT1CostPercent},
                    {"Archers1", BoostKind.ArchersT1CostPercent},
                    {"Siege1", BoostKind.SiegeT1CostPercent},
                    {"Spies1", BoostKind.SpiesT1CostPercent},
                    {"Beasts2", BoostKind.BeastsT2CostPercent},
                    {"Infantry2", BoostKind.InfantryT2CostPercent},
                    {"Cavalry2", BoostKind.CavalryT2CostPercent},
                    {"Archers2", BoostKind.ArchersT2CostPercent},
                    {"Siege2", BoostKind.SiegeT2CostPercent},
                    {"Spies2", BoostKind.SpiesT2CostPercent},
                    {"Beasts3", BoostKind.BeastsT3CostPercent},
                    {"Infantry3", BoostKind.InfantryT3CostPercent},
                    {"Cavalry3", BoostKind.CavalryT3CostPercent},
                    {"Archers3", BoostKind.ArchersT3CostPercent},
                    {"Siege3", BoostKind.SiegeT3CostPercent},
                    {"Spies3", BoostKind.SpiesT3CostPercent},
                    {"Beasts4", BoostKind.BeastsT4CostPercent},
                    {"Infantry4", BoostKind.InfantryT4CostPercent},
                    {"Cavalry4", BoostKind.CavalryT4CostPercent},
                    {"Archers4", BoostKind.ArchersT4CostPercent},
                    {"Siege4", BoostKind.SiegeT4CostPercent},
                    {"Spies4", BoostKind.SpiesT4CostPercent},
                };

        #region Chat consts

        /// <summary>
        /// Size of kingdom chat.
        /// </summary>
        public static readonly int KingdomChatSize = 30;
        /// <summary>
        /// Size of alliance chat.
        /// </summary>
        public static readonly int AllianceChatSize = 30;
        /// <summary>
        /// Size of news page.
        /// </summary>
        public static readonly int NewsPageSize = 20;

        #endregion

        #region Game purchase dependent consts

        /// <summary>
        /// The products sorted by price.
        /// </summary>
        public static readonly Dictionary<PriceTier, string> ProductsByPrice =
            new Dictionary<PriceTier, string>
                {
                    {PriceTier.Price1, BankItemsprefix + ".product1"},
                    {PriceTier.Price2, BankItemsprefix + ".product2"},
                    {PriceTier.Price3, BankItemsprefix + ".product3"},
                    {PriceTier.Price5, BankItemsprefix + ".product4"},
                    {PriceTier.Price10, BankItemsprefix + ".product5"},
                    {PriceTier.Price15, BankItemsprefix + ".product6"},
                    {PriceTier.Price20, BankItemsprefix + ".product7"},
                    {PriceTier.Price30, BankItemsprefix + ".product8"},
                    {PriceTier.Price45, BankItemsprefix + ".product9"},
                    {PriceTier.Price59, BankItemsprefix + ".product10"},
                    {PriceTier.Price99, BankItemsprefix + ".product11"},
                    {PriceTier.Free, BankItemsprefix + ".product12"},
                };

        #endregion
    }
}
