/*
 * Turns a list of key/value descriptors into a set of typed game settings that can't be changed
 * from outside. Construct copies the descriptors into a dictionary, then Init reads every setting
 * once by handing a key and a parser to ParseFromConfig. ParseFromConfig looks up the raw string,
 * runs the parser, and replaces any exception with a logged fallback. The private setters are only
 * called from Init, so callers always get a fully populated object. The parsers also convert
 * units, turning counts of seconds, minutes, hours or days into TimeSpan values, and split braced
 * or bracketed text into arrays, pairs or locations.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BelneVo.Flibustiers.Common.Api;

namespace BelneVo.Flibustiers.Common.GD
{
    /// <summary>
    /// The constructor is private, so an instance can only come from Construct, which guarantees
    /// that Init has run before anyone reads a property.
    /// </summary>
    public class GameConstsProvider
    {
        /// <summary>
        /// Maps each config key to its raw, unparsed string. It is filled once in the constructor
        /// and only read by ParseFromConfig.
        /// </summary>
        private readonly Dictionary<string, string> _consts;
        
        /// <summary>
        /// Construction and parsing happen in that order because Init needs _consts and Logger to
        /// be ready. A bad value never makes this throw; only building the dictionary can.
        /// </summary>
        public static GameConstsProvider Construct(List<GeneralConstDescriptor> consts)
        {
            var instance = new GameConstsProvider(consts);
            instance.Init();
            return instance;
        }
        
        /// <summary>
        /// This is a field initializer, so it runs before the constructor body and the logger is
        /// already set when Init runs.
        /// </summary>
        private CommonLogger Logger = CommonLogger.Instance;

        private GameConstsProvider(List<GeneralConstDescriptor> consts)
        {
            // ToDictionary throws on a duplicate key, so two descriptors with the same Key make
            // Construct fail outright instead of falling back.
            _consts = consts.ToDictionary(x=>x.Key, x=>x.Value);
        }
        
        /// <summary>
        /// Where nameof is used, the property name is the config key, so renaming such a property
        /// silently changes which key is read. Several settings use literal keys that differ from
        /// the property name, such as "MaxResearches" for MaxNumberOfActiveResearches.
        /// </summary>
        private void Init()
        {
            MaxTierOfAreaToSpawnNewUser = ParseFromConfig(int.Parse, nameof(MaxTierOfAreaToSpawnNewUser));
            MaxPopulationPerTierArea = ParseFromConfig(int.Parse, nameof(MaxPopulationPerTierArea));
            // The seconds are parsed as a long before conversion, so "90" becomes 1:30. A missing
            // or bad value falls back to 0 and yields TimeSpan.Zero.
            AllianceHallTaxChangeCooldownInSeconds = TimeSpan.FromSeconds(ParseFromConfig(long.Parse, nameof(AllianceHallTaxChangeCooldownInSeconds)));
            MaxAllianceHallTaxPercent = ParseFromConfig(int.Parse, "AllianceHallTaxMaxValue");
            AllianceHallResourceLimit = ParseFromConfig(long.Parse, nameof(AllianceHallResourceLimit));
            AllianceHallMarchResourceLimit = ParseFromConfig(ulong.Parse, nameof(AllianceHallMarchResourceLimit));
            MarchPauseOnMonsterBattleInSeconds = ParseFromConfig(int.Parse, nameof(MarchPauseOnMonsterBattleInSeconds));
            MaxAllianceHallConvoys = ParseFromConfig(int.Parse, nameof(MaxAllianceHallConvoys));
            // Doubles are parsed with the invariant culture, so "1.5" always means one and a half
            // whatever the machine locale is.
            AllianceHallTradeConvoySpeed = ParseFromConfig(str => double.Parse(str, CultureInfo.InvariantCulture), nameof(AllianceHallTradeConvoySpeed));
            TradeConvoyBaseSpeed = ParseFromConfig(str => double.Parse(str, CultureInfo.InvariantCulture), nameof(TradeConvoyBaseSpeed));
            HeroMovingBaseSpeed = ParseFromConfig(str => double.Parse(str, CultureInfo.InvariantCulture), nameof(HeroMovingBaseSpeed));
            MonsterHideoutWithGoldProbability = ParseFromConfig(str => double.Parse(str, CultureInfo.InvariantCulture), nameof(MonsterHideoutWithGoldProbability));
            DecreaseMonsterHideoutRssBy = ParseFromConfig(str => double.Parse(str, CultureInfo.InvariantCulture), nameof(DecreaseMonsterHideoutRssBy));
            AllianceHallZoneHeight = ParseFromConfig(int.Parse, nameof(AllianceHallZoneHeight));
            AllianceHallZoneWidth = ParseFromConfig(int.Parse, nameof(AllianceHallZoneWidth));
            // The config holds whole minutes and the parser wraps them in a TimeSpan, so "30"
            // becomes 00:30:00.
            FirstShieldWarningHeadStartInMinutes = ParseFromConfig(x => TimeSpan.FromMinutes(int.Parse(x)), "FirstPushAboutShieldHeadStart");
            SecondShieldWarningHeadStartInMinutes = ParseFromConfig(x => TimeSpan.FromMinutes(int.Parse(x)), "SecondPushAboutShieldHeadStart");
            VIPWarningHeadStartInMinutes = ParseFromConfig(x => TimeSpan.FromMinutes(int.Parse(x)), "PushAboutVipHeadStart");
            NightTimeBounds = ParseFromConfig(x =>
            {
                // Expects text like "{22:00,6:30}": the braces are stripped and the rest is split
                // on the comma. Neither part is trimmed, and a missing second part throws
                // IndexOutOfRangeException, which yields the default pair.
                var pair = x.Trim(new[] { '{', '}' }).Split(new[] { ',' });
                // TimeOfDay drops the date that ParseExact attaches, so "22:00" becomes a 22-hour
                // TimeSpan. Key holds the first time and Value the second.
                return new KeyValuePair<TimeSpan, TimeSpan>(DateTime.ParseExact(pair[0], "H:mm", null).TimeOfDay, DateTime.ParseExact(pair[1], "H:mm", null).TimeOfDay);
            }, nameof(NightTimeBounds));
            // Comma-separated, so "{1,3,7}" gives [1, 3, 7]. One bad entry fails the whole array,
            // which falls back to null.
            ComeBackBaitsCooldownsInDays = ParseFromConfig(s => s.Trim(new[] { '{', '}' }).Split(new[] { ',' }).Select(x => int.Parse(x)).ToArray(), "ComeBackBaitCooldowns");
            NpcCitadelLocation = ParseFromConfig(s =>
            {
                // Expects "[x:y]" text: "[100:200]" becomes KingdomLocation(100, 200), with the
                // first number passed first.
                var split = s.Trim(new[] { '[', ']' }).Split(new[] { ':' });
                return new KingdomLocation(int.Parse(split[0]), int.Parse(split[1]));
            }, "NpcCitadel");
            // The identity parser never throws, so a missing key yields null with only the debug
            // message and no error log.
            Reward_SupportNpcCitadelConquer = ParseFromConfig(s => s, nameof(Reward_SupportNpcCitadelConquer));
            AllianceHallsPushNotificationCitadelLevel = ParseFromConfig(int.Parse, nameof(AllianceHallsPushNotificationCitadelLevel));
            PushNotificationsValidityRangeInDays = ParseFromConfig(int.Parse, nameof(PushNotificationsValidityRangeInDays));
            AllianceHallShieldDownPushNotificationHeadStartInMinutes = ParseFromConfig(x => TimeSpan.FromMinutes(int.Parse(x)), "AllianceHallPushNotificationHeadStartInMinutes");
            // The value is read as seconds: "300" gives five minutes. Unlike most settings, a
            // missing or bad value falls back to 600 seconds, which is ten minutes, instead of
            // zero.
            AllianceHallShieldUpPushNotificationHeadStartSpan = ParseFromConfig(x=>TimeSpan.FromSeconds(int.Parse(x)), "AllianceHallShieldOnHeadStartInMinutes", TimeSpan.FromSeconds(600));
            SendToLimbInTimeSpan = ParseFromConfig(x => TimeSpan.FromDays(int.Parse(x)), "SendToLimbInDays");
            InactiveCityDays = ParseFromConfig(x => TimeSpan.FromDays(int.Parse(x)), nameof(InactiveCityDays));
            InactiveCityLevel = ParseFromConfig(int.Parse, nameof(InactiveCityLevel));
            AmountOfSatellitesPerArea = ParseFromConfig(int.Parse, nameof(AmountOfSatellitesPerArea));
            // Hours, so "12" becomes a half-day TimeSpan.
            SatelliteEventCooldown = ParseFromConfig(x => TimeSpan.FromHours(int.Parse(x)), "SatelliteEventCooldownInHours");
            SafeSatelliteAmount = ParseFromConfig(int.Parse, nameof(SafeSatelliteAmount));
            SatelliteSiegeTimeSpan = ParseFromConfig(x => TimeSpan.FromMinutes(int.Parse(x)), "SatelliteSiegeDurationInMinutes");
            HeroEnergyRegenerationPerMinuteBase = ParseFromConfig(long.Parse, nameof(HeroEnergyRegenerationPerMinuteBase));
            HeroEnergyMaxValue = ParseFromConfig(ulong.Parse, nameof(HeroEnergyMaxValue));
            HealTimePercents = ParseFromConfig(ulong.Parse, nameof(HealTimePercents));
            MaxWoundedTroopsPercent = ParseFromConfig(x=>double.Parse(x, CultureInfo.InvariantCulture), nameof(MaxWoundedTroopsPercent));
            WoundedTroopsIncreasePerOpponentPowerIncrease = ParseFromConfig(x=>double.Parse(x, CultureInfo.InvariantCulture), nameof(WoundedTroopsIncreasePerOpponentPowerIncrease));
            FreeShieldCooldown = ParseFromConfig(x=>TimeSpan.FromMinutes(int.Parse(x)), nameof(FreeShieldCooldown));
            FreeShieldDuration = ParseFromConfig(x=>TimeSpan.FromMinutes(int.Parse(x)), nameof(FreeShieldDuration));
            GachaChestAmountOfSlots = ParseFromConfig(int.Parse, nameof(GachaChestAmountOfSlots));
            FreeGachaChestCooldown = ParseFromConfig(x=>TimeSpan.FromMinutes(int.Parse(x)), nameof(FreeGachaChestCooldown));
            SatelliteLogLifespan = ParseFromConfig(x=>TimeSpan.FromMinutes(int.Parse(x)), nameof(SatelliteLogLifespan));
            AlianceShopHistoryDays = ParseFromConfig(int.Parse, "AllianceShopHistoryDays");
            // Minutes are read from config, but the fallback is 7 days rather than TimeSpan.Zero.
            ResourceHideoutCleanupDelay = ParseFromConfig(x => TimeSpan.FromMinutes(int.Parse(x)), "ResourceHideoutCleanupDelayInMinutes", TimeSpan.FromDays(7));
            // This is one of the few settings with a nonzero fallback, so an absent key still
            // gives 1.
            NumberOfSpecialOffers = ParseFromConfig(int.Parse, nameof(NumberOfSpecialOffers), 1);
            // Unlike ComeBackBaitCooldowns, this list is split on semicolons: "{1;24;168}" gives
            // [1, 24, 168].
            ChatBanDurations_Hours = ParseFromConfig(s => s.Trim(new[] { '{', '}' }).Split(new[] { ';' }).Select(int.Parse).ToArray(), nameof(ChatBanDurations_Hours));
            KingdomTopUsersControlCount = ParseFromConfig(int.Parse, nameof(KingdomTopUsersControlCount));
            MaxKingdomPopulationForMigration = ParseFromConfig(int.Parse, nameof(MaxKingdomPopulationForMigration));
            KingdomGracePeriodForMigration = ParseFromConfig(x => TimeSpan.FromDays(int.Parse(x)), nameof(KingdomGracePeriodForMigration));
            KingdomMigrationCooldown = ParseFromConfig(x => TimeSpan.FromDays(int.Parse(x)), nameof(KingdomMigrationCooldown));
            MaxNumberOfActiveResearches = ParseFromConfig(int.Parse, "MaxResearches");
            MaxNumberOfActiveBuilders = ParseFromConfig(int.Parse, "MaxBuilders");
            InfSpecOfferHideDays = ParseFromConfig(int.Parse, nameof(InfSpecOfferHideDays));
            PushAboutResearcherHeadStart = ParseFromConfig(x => TimeSpan.FromMinutes(int.Parse(x)), nameof(PushAboutResearcherHeadStart));
            PushAboutBuilderHeadStart = ParseFromConfig(x => TimeSpan.FromMinutes(int.Parse(x)), nameof(PushAboutBuilderHeadStart));
            BankDailyOfferFreeChest = ParseFromConfig(s => s, nameof(BankDailyOfferFreeChest));
            NonMultiplierSpecialOfferItems = ParseFromConfig(s => s, nameof(NonMultiplierSpecialOfferItems));
            DailyOffersTop = ParseFromConfig(int.Parse, nameof(DailyOffersTop));
            CrystalInitialMultiplier = ParseFromConfig(int.Parse, nameof(CrystalInitialMultiplier));
            // Both daily-quest values are stored in config as seconds: "86400" becomes one day.
            DailyQuestRefreshInTimeSpan = ParseFromConfig(x=>TimeSpan.FromSeconds(int.Parse(x)), "DailyQuestUpdateTimer");
            DailyQuestRefreshTimeSpanDeviation = ParseFromConfig(x => TimeSpan.FromSeconds(int.Parse(x)), "DailyQuestRandomOffset");
            CvCGroupsCountTemp = ParseFromConfig(int.Parse, nameof(CvCGroupsCountTemp));
            CvCStageDuration = ParseFromConfig(x => TimeSpan.FromSeconds(int.Parse(x)), nameof(CvCStageDuration));
            CvCStartLoot = ParseFromConfig(s => s, nameof(CvCStartLoot));
            ReferralCandidateCitadelLevel = ParseFromConfig(int.Parse, nameof(ReferralCandidateCitadelLevel));
            ReferralRewardCitadelLevel = ParseFromConfig(int.Parse, nameof(ReferralRewardCitadelLevel));
            ReferralOwnerReward = ParseFromConfig(s => s, nameof(ReferralOwnerReward));
            ReferralReward = ParseFromConfig(s => s, nameof(ReferralReward));
        }
    
        /// <summary>
        /// Every setting goes through this method. Any exception from the parser, including the
        /// null passed for a missing key, is turned into the fallback, which defaults to default(T)
        /// (0, null or TimeSpan.Zero).
        /// </summary>
        private T ParseFromConfig<T>(Func<string, T> parse, string key, T fallback = default(T))
        {
            string configValue;
            // A missing key leaves configValue null, but execution still continues to the parser.
            if (!_consts.TryGetValue(key, out configValue))
            {
                // Despite the message, nothing is skipped. Parsers that reject null then throw, so
                // a missing key usually logs this debug line and also the error below.
                Logger.Debug($"GD doesn't contain value {key}, skipping");
            }

            try
            {
                // Parsers get the raw string untrimmed, except for whatever trimming they do
                // themselves.
                return parse.Invoke(configValue);
            }
            catch (Exception e)
            {
                // Catching every exception type covers overflow too. For example,
                // int.Parse("3000000000") throws OverflowException, and the setting ends up as the
                // fallback.
                Logger.Error(e, $"Failed to parse value with key {key}");
                return fallback;
            }
        }

        /// <summary>
        /// Every property below is assigned only in Init. An integer whose key is missing or
        /// unparsable reads 0 unless Init gave it an explicit fallback.
        /// </summary>
        public int ReferralCandidateCitadelLevel { get; private set; }
        public int ReferralRewardCitadelLevel { get; private set; }
        public string ReferralOwnerReward { get; private set; }
        public string ReferralReward { get; private set; }
        public int MaxTierOfAreaToSpawnNewUser { get; private set; }
        public int MaxNumberOfActiveResearches { get; private set; }
        public int MaxNumberOfActiveBuilders { get; private set; }
        public int MaxPopulationPerTierArea { get; private set; }
        public int MaxAllianceHallTaxPercent { get; private set; }
        public int MarchPauseOnMonsterBattleInSeconds { get; private set; }
        public int MaxAllianceHallConvoys { get; private set; }
        public int AllianceHallZoneHeight { get; private set; }
        public int AllianceHallZoneWidth { get; private set; }
        public int AllianceHallsPushNotificationCitadelLevel { get; private set; }
        public int PushNotificationsValidityRangeInDays { get; private set; }
        public int InactiveCityLevel { get; private set; }
        public int AmountOfSatellitesPerArea { get; private set; }
        public int SafeSatelliteAmount { get; private set; }
        public int GachaChestAmountOfSlots { get; private set; }
        public int AlianceShopHistoryDays { get; private set; }
        public int NumberOfSpecialOffers { get; private set; }
        public int KingdomTopUsersControlCount { get; private set; }
        public int MaxKingdomPopulationForMigration { get; private set; }
        public int DailyOffersTop { get; private set; }
        public int CrystalInitialMultiplier { get; private set; }
        public int InfSpecOfferHideDays { get; private set; }
        /// <summary>
        /// These arrays are null when their text is missing or any element fails to parse.
        /// </summary>
        public int[] ComeBackBaitsCooldownsInDays { get; private set; }
        public int[] ChatBanDurations_Hours { get; private set; }
        
        public long AllianceHallResourceLimit { get; private set; }
        public long HeroEnergyRegenerationPerMinuteBase { get; private set; }

        /// <summary>
        /// ulong.Parse rejects negative text: "-1" throws OverflowException, so these settings
        /// become 0.
        /// </summary>
        public ulong AllianceHallMarchResourceLimit { get; private set; }
        public ulong HeroEnergyMaxValue { get; private set; }
        public ulong HealTimePercents { get; private set; }
        
        public double AllianceHallTradeConvoySpeed { get; private set; }
        public double TradeConvoyBaseSpeed { get; private set; }
        public double HeroMovingBaseSpeed { get; private set; }
        public double MonsterHideoutWithGoldProbability { get; private set; }
        public double DecreaseMonsterHideoutRssBy { get; private set; }
        public double MaxWoundedTroopsPercent { get; private set; }
        public double WoundedTroopsIncreasePerOpponentPowerIncrease { get; private set; }


        /// <summary>
        /// These hold raw config strings exactly as stored and are null when the key is absent.
        /// </summary>
        public string Reward_SupportNpcCitadelConquer { get; private set; }
        public string BankDailyOfferFreeChest { get; private set; }
        public string NonMultiplierSpecialOfferItems { get; private set; }

        /// <summary>
        /// These are TimeSpan.Zero on a missing or bad value, except the two in Init that are given
        /// explicit fallbacks.
        /// </summary>
        public TimeSpan AllianceHallTaxChangeCooldownInSeconds { get; private set; }
        public TimeSpan FirstShieldWarningHeadStartInMinutes { get; private set; }
        public TimeSpan SecondShieldWarningHeadStartInMinutes { get; private set; }
        public TimeSpan VIPWarningHeadStartInMinutes { get; private set; }
        public TimeSpan BoosterWarningHeadStartInMinutes { get; private set; }
        public TimeSpan AllianceHallShieldDownPushNotificationHeadStartInMinutes { get; private set; }
        public TimeSpan AllianceHallShieldUpPushNotificationHeadStartSpan { get; private set; }
        public TimeSpan SendToLimbInTimeSpan { get; private set; }
        public TimeSpan InactiveCityDays { get; private set; }
        public TimeSpan SatelliteEventCooldown { get; private set; }
        public TimeSpan SatelliteSiegeTimeSpan { get; private set; }
        public TimeSpan FreeShieldCooldown { get; private set; }
        public TimeSpan FreeShieldDuration { get; private set; }
        public TimeSpan FreeGachaChestCooldown { get; private set; }
        public TimeSpan SatelliteLogLifespan { get; private set; }
        public TimeSpan ResourceHideoutCleanupDelay { get; private set; }
        public TimeSpan KingdomGracePeriodForMigration { get; private set; }
        public TimeSpan KingdomMigrationCooldown { get; private set; }
        public TimeSpan PushAboutBuilderHeadStart { get; private set; }
        public TimeSpan PushAboutResearcherHeadStart { get; private set; }
        public TimeSpan DailyQuestRefreshInTimeSpan { get; private set; }
        public TimeSpan DailyQuestRefreshTimeSpanDeviation { get; private set; }

        /// <summary>
        /// The default pair, with both sides zero, is what remains when the night-time text cannot
        /// be parsed.
        /// </summary>
        public KeyValuePair<TimeSpan, TimeSpan> NightTimeBounds { get; private set; }
        
        /// <summary>
        /// Holds default(KingdomLocation) when the "NpcCitadel" value is missing or malformed.
        /// </summary>
        public KingdomLocation NpcCitadelLocation { get; private set; }

        /// <summary>
        /// The integer is 0 and the TimeSpan is zero when their keys are missing or fail to parse.
        /// </summary>
        public int CvCGroupsCountTemp { get; private set; }
        public TimeSpan CvCStageDuration { get; private set; }

        /// <summary>
        /// Raw string with no parsing, and null if "CvCStartLoot" is absent.
        /// </summary>
        public string CvCStartLoot { get; private set; }
    }
}
