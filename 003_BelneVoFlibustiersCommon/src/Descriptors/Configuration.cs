/*
 * Holds the names of the configuration tables that client and server load. Const names are bare
 * table names. Static readonly names are worked out when the class is first used, and many of them
 * are put under the "Server" folder with Path.Combine, which uses the platform's path separator.
 * No file is opened or checked here; these are only names.
 */
using System.IO;

namespace BelneVo.Flibustiers.Common.Descriptors
{
    /// <summary>
    /// Holds only static members, so it is never meant to be created as an object.
    /// </summary>
    public class Configuration
    {
        /// <summary>
        /// Const strings are copied into the code of callers when they compile, so changing one
        /// needs every assembly that uses it to be rebuilt. The static readonly names below are
        /// read at run time instead.
        /// </summary>
        public const string BuildingsLevelsFileName = "buildings";
        public const string ResearchesFileName = "researches";
        public const string CombatUnitFileName = "combat";
        public const string LootContainersFileName = "lootcontainers";
        public const string HeroFileName = "hero";
        public const string HeroTalentsFileName = "hero_talents";
        public const string GemsFileName = "gems";
        public const string MonstersFileName = "monsters";
        public const string QuestsFileName = "quests";
        public const string MaterialsFileName = "materials";
        public const string ItemRecipesFileName = "item_recipes";
        public const string EquipmentItemsFileName = "equipment_items";
        public const string EquipmentSetsFileName = "equipment_sets";
        public const string VipLevelsFileName = "vip_levels";
        public const string BoostersFileName = "boosters";
        public const string ShopItemsFileName = "shop_items";
        public const string DamageModifiersFileName = "damage_modifiers";
        public const string DataForRandomNameGenerationFileName = "data_for_random_name_generation";

        /// <summary>
        /// These two entries have no FileName suffix, but they are table names of the same kind as
        /// the ones above.
        /// </summary>
        public const string CvCFinalRewards = "cvc_final_rewards";

        public const string ReferralRewards = "referral_rewards";

        public const string HelpFileName = "help";

        /// GD bundle. Contains all Game Design parameters.
        public const string GDBundleName = "gd_bundle";

        /// <summary>
        /// Must stay above every field that uses it. Static initializers run in the order they are
        /// written, so a field placed above it would see null, Path.Combine would throw
        /// ArgumentNullException, and the whole type would fail to initialize.
        /// </summary>
        private static string serverDataPath = "Server";
        /// <summary>
        /// On Windows this gives "Server\daily_quests", and on Unix-like systems it gives
        /// "Server/daily_quests".
        /// </summary>
        public static readonly string DailyQuestsFileName = Path.Combine(serverDataPath, "daily_quests");
        public static readonly string LokiChestsFileName = Path.Combine(serverDataPath, "loki_chests");
        public static readonly string EventsFileName = Path.Combine(serverDataPath, "events");
        public static readonly string BankItemsFileName = Path.Combine(serverDataPath, "bank_items");
        public static readonly string StartInventoryFileName = Path.Combine(serverDataPath, "start_inventory");
        /// <summary>
        /// The name says Ladders, but the table is "event_leagues". It is separate from the
        /// "leagues" table named on the next line.
        /// </summary>
        public static readonly string LaddersFileName = Path.Combine(serverDataPath, "event_leagues");
        public static readonly string LeaguesFileName = Path.Combine(serverDataPath, "leagues");
        public static readonly string CampaignFileName = Path.Combine(serverDataPath, "campaign");
        public static readonly string BiomesFileName = Path.Combine(serverDataPath, "biomes");

        /// Special offers configuration table.
        public static readonly string SpecialOffersFileName = Path.Combine(serverDataPath, "special_offers");

        /// Configuration file for offers that are triggered by defined events (eg. winning a battle) 
        public static readonly string TriggeredOffersFileName = Path.Combine(serverDataPath, "triggered_offers");

        /// Names and rights of the alliance roles
        public static readonly string AllianceRolesFileName = "alliance_roles";
        
        /// Modifiers gained by capturing particular alliance halls
        public static readonly string AllianceHallBonusesFileName = "alliance_hall_bonuses";

        /// Resource-Time boost convertion table.
        public static readonly string BoostReliabilityMapFileName = "boost_map";

        /// Resource places on yield map.
        public static readonly string YieldPlacesFileName = "yeild_places";

        /// Contains needed consts. Each section corresponds to a class name and has a list of values: Name == Value, where Name is the name of the field in the corresponding class
        public static readonly string ConstsFileName = "consts";

        /// <summary>
        /// Names without Path.Combine, like this one, sit at the root of the data folder, not under
        /// Server.
        /// </summary>
        public static readonly string PushCategoriesFileName = "push_categories";

        /// <summary>
        /// Ruin characters are at the root, while the ruin levels and unit weights below are under
        /// Server.
        /// </summary>
        public static readonly string RuinCharsFileName = "ruin_chars";

        public static readonly string RuinsLevelsFileName = Path.Combine(serverDataPath, "ruins_levels");

        public static readonly string RuinsUnitWeightsFileName = Path.Combine(serverDataPath, "ruins_weights");

        /// <summary>
        /// Satellite event types and descriptors are at the root, while the weights and boosts are
        /// under Server.
        /// </summary>
        public static readonly string SatelliteEventTypesFileName = "satellite_event_types";

        public static readonly string SatelliteEventWeightsFileName = Path.Combine(serverDataPath, "satellite_event_weights");

        public static readonly string SatelliteDescriptorsFileName = "satellite_descriptors";

        public static readonly string SatelliteBoostsFileName = Path.Combine(serverDataPath, "satellite_boosts");

        /// Prices of the static content.
        public static readonly string FixedPricesFileName = "fixed_prices";

        /// Names used to give access to the predefined boosts
        public static readonly string PredefinedBoostsFileName = "predefined_boosts";
        
        /// <summary>
        /// Fields ending in PathName are built the same way as those ending in FileName. Whether a
        /// name goes under Server is decided by Path.Combine, not by the suffix.
        /// </summary>
        public static readonly string UnitSurvivalRatePathName = Path.Combine(serverDataPath, "unit_survival_rates");

        public static readonly string HealingSpeedBoosts = "healing_speed_boosts";

        public static readonly string HospitalUnitWeightsPathName = Path.Combine(serverDataPath, "hospital_unit_weights");

        /// Table for calculation actions points in alliance battle for every buildign in census
        public static readonly string AllianceActionPointsPathName = "alliance_action_points";
        
        /// Table for building priorities for combat evaluation.
        public static readonly string BuildingPrioritiesPathName = "building_priorities";

        /// Table for probabilty of chest opening.
        public static readonly string ChestProbabilityPathName = "chest_probability";

        /// Table for loot amount of chest.
        public static readonly string ChestLootAmountPathName = Path.Combine(serverDataPath, "chest_loot_amount");

        /// Table for chest content.
        public static readonly string ChestContentPathName = Path.Combine(serverDataPath, "chest_content");

        /// Table of chests  with reward which player can get according to his dice score
        public static readonly string ChestRewardListPathName = Path.Combine(serverDataPath, "chest_reward_list");

        /// Table of names of all non resource item which can be bought in shop (including bundles)
        public static readonly string ShopBundlesLocalizedNamesPathName = Path.Combine(serverDataPath, "shop_items_localized");

        /// Table of prize chests for Custom prize battles
        public static readonly string CustomPrizeChestsPathName = Path.Combine(serverDataPath, "custom_prize_chests");

        /// Table of available cards in exchanger
        public static readonly string AvailableCardsPathName = Path.Combine(serverDataPath, "available_cards");

        /// <summary>
        /// Sits at the root, with no Server prefix.
        /// </summary>
        public static readonly string PlayerNamesPathName = "player_names";
        
    }
}
