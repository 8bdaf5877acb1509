/*
 * Exposes localized text as read-only static string properties of ScriptLocalization, each
 * forwarding one fixed key to Get and returning whatever Get gives back. Nothing is stored here:
 * every read of a property calls Get again with the same literal, so two reads can differ if Get's
 * result changes between them. Each key string is spelled exactly like its property name, and the
 * keys run in ordinal character-code order from "PrivacyPolicyLinkButton" to
 * "ResearchSpeedPercent_Name". The properties have no shared state and call nothing but Get, so
 * this code imposes no call order of its own.
 */
using I2.Loc;

namespace I2.Loc
{
	public static partial class ScriptLocalization
	{
		/// <summary>
		/// Get receives the string literal, not the property name. Editing the literal would make
		/// Get look up a different term while every caller still compiles unchanged, so keep key
		/// and name identical when touching either.
		/// </summary>
		public static string PrivacyPolicyLinkButton => Get("PrivacyPolicyLinkButton");

		/// <summary>
		/// As in every property below, the key is the property name verbatim, odd spellings
		/// included. That lets a text search for one term find both this accessor and its call
		/// sites.
		/// </summary>
		public static string PrivacyPolicyLinkDescripton => Get("PrivacyPolicyLinkDescripton");

		public static string PrivacySupportButton => Get("PrivacySupportButton");

		public static string PrivacySupportDescription => Get("PrivacySupportDescription");

		/// <summary>
		/// Each property has only a getter expression and no backing field, so callers cannot
		/// assign it. What it returns can change only through Get or through this key.
		/// </summary>
		public static string PrivacyTabTitle => Get("PrivacyTabTitle");

		public static string PrivacyTermsOfUseButton => Get("PrivacyTermsOfUseButton");

		public static string PrivacyUnlinkWarningPopUpText => Get("PrivacyUnlinkWarningPopUpText");

		/// <summary>
		/// PrivateChats sorts after every Privacy key because the names agree through "Priva" and
		/// then 'c' (99) precedes 't' (116).
		/// </summary>
		public static string PrivateChats => Get("PrivateChats");

		public static string ProcessFinished => Get("ProcessFinished");

		/// <summary>
		/// The ProducedIn keys come before the ProducedResources keys since 'I' (73) is lower than
		/// 'R' (82) at the first position where they differ.
		/// </summary>
		public static string ProducedInResourceLocationsStatName => Get("ProducedInResourceLocationsStatName");

		public static string ProducedInTownStatName => Get("ProducedInTownStatName");

		public static string ProducedResourcesInTownStat => Get("ProducedResourcesInTownStat");

		public static string ProducedResourcesStat => Get("ProducedResourcesStat");

		/// <summary>
		/// ProductionPerHour_Stat precedes Production_Stat because 'P' (80) is lower than '_' (95)
		/// at the first differing character.
		/// </summary>
		public static string ProductionPerHour_Stat => Get("ProductionPerHour_Stat");

		public static string Production_Stat => Get("Production_Stat");

		public static string Profile => Get("Profile");

		public static string Profile_Tab => Get("Profile_Tab");

		public static string Profit => Get("Profit");

		public static string ProfitOfGold => Get("ProfitOfGold");

		public static string PunishedAllianceMember_Alert => Get("PunishedAllianceMember_Alert");

		/// <summary>
		/// The two PurchaseShopItemsTab keys share a prefix but are independent Get calls, so no
		/// code here links the Energy text to the XP text.
		/// </summary>
		public static string PurchaseShopItemsTab_Energy => Get("PurchaseShopItemsTab_Energy");

		public static string PurchaseShopItemsTab_XP => Get("PurchaseShopItemsTab_XP");

		public static string PushIsDisabledInSettings => Get("PushIsDisabledInSettings");

		public static string PushMessagesInfo => Get("PushMessagesInfo");

		public static string PushMessagesTab => Get("PushMessagesTab");

		/// <summary>
		/// Each push setting comes as a pair: a key, then the same key with Desc appended. The
		/// shorter key sorts first because a string that is a prefix of another orders before it.
		/// </summary>
		public static string PushSettingsCritical => Get("PushSettingsCritical");

		public static string PushSettingsCriticalDesc => Get("PushSettingsCriticalDesc");

		public static string PushSettingsNightMode => Get("PushSettingsNightMode");

		public static string PushSettingsNightModeDesc => Get("PushSettingsNightModeDesc");

		public static string PushSettingsOther => Get("PushSettingsOther");

		public static string PushSettingsOtherDesc => Get("PushSettingsOtherDesc");

		/// <summary>
		/// The PushType group holds fifteen types, Bases through War, each with _Desc before _Title
		/// ('D' 68 &lt; 'T' 84): thirty properties in all.
		/// </summary>
		public static string PushTypeBases_Desc => Get("PushTypeBases_Desc");

		public static string PushTypeBases_Title => Get("PushTypeBases_Title");

		public static string PushTypeBooster_Desc => Get("PushTypeBooster_Desc");

		public static string PushTypeBooster_Title => Get("PushTypeBooster_Title");

		public static string PushTypeBuilding_Desc => Get("PushTypeBuilding_Desc");

		public static string PushTypeBuilding_Title => Get("PushTypeBuilding_Title");

		public static string PushTypeCraft_Desc => Get("PushTypeCraft_Desc");

		public static string PushTypeCraft_Title => Get("PushTypeCraft_Title");

		public static string PushTypeHero_Desc => Get("PushTypeHero_Desc");

		public static string PushTypeHero_Title => Get("PushTypeHero_Title");

		public static string PushTypeMessages_Desc => Get("PushTypeMessages_Desc");

		public static string PushTypeMessages_Title => Get("PushTypeMessages_Title");

		public static string PushTypeNews_Desc => Get("PushTypeNews_Desc");

		public static string PushTypeNews_Title => Get("PushTypeNews_Title");

		public static string PushTypeQuests_Desc => Get("PushTypeQuests_Desc");

		public static string PushTypeQuests_Title => Get("PushTypeQuests_Title");

		public static string PushTypeResearch_Desc => Get("PushTypeResearch_Desc");

		public static string PushTypeResearch_Title => Get("PushTypeResearch_Title");

		public static string PushTypeReward_Desc => Get("PushTypeReward_Desc");

		public static string PushTypeReward_Title => Get("PushTypeReward_Title");

		public static string PushTypeShield_Desc => Get("PushTypeShield_Desc");

		public static string PushTypeShield_Title => Get("PushTypeShield_Title");

		public static string PushTypeTrade_Desc => Get("PushTypeTrade_Desc");

		public static string PushTypeTrade_Title => Get("PushTypeTrade_Title");

		public static string PushTypeTraining_Desc => Get("PushTypeTraining_Desc");

		public static string PushTypeTraining_Title => Get("PushTypeTraining_Title");

		public static string PushTypeUnits_Desc => Get("PushTypeUnits_Desc");

		public static string PushTypeUnits_Title => Get("PushTypeUnits_Title");

		public static string PushTypeWar_Desc => Get("PushTypeWar_Desc");

		public static string PushTypeWar_Title => Get("PushTypeWar_Title");

		/// <summary>
		/// The Push_ entries follow PushTypeWar_Title because '_' (95) sorts after every capital
		/// letter, such as 'T' (84). A new key goes wherever this same character-code comparison
		/// places it.
		/// </summary>
		public static string Push_AllianceHallShieldOff => Get("Push_AllianceHallShieldOff");

		public static string Push_AllianceHallShieldOn => Get("Push_AllianceHallShieldOn");

		public static string Push_AttackingMarchRegistered => Get("Push_AttackingMarchRegistered");

		public static string Push_BeastsTrainingFinished => Get("Push_BeastsTrainingFinished");

		public static string Push_BoosterSoonExpires => Get("Push_BoosterSoonExpires");

		public static string Push_BuildingCompleted => Get("Push_BuildingCompleted");

		public static string Push_BuildingUpgraded => Get("Push_BuildingUpgraded");

		public static string Push_ComeBackBait => Get("Push_ComeBackBait");

		/// <summary>
		/// Push_DailyQuestCompleted precedes Push_DailyQuestsRefreshed because uppercase 'C' (67)
		/// is lower than lowercase 's' (115).
		/// </summary>
		public static string Push_DailyQuestCompleted => Get("Push_DailyQuestCompleted");

		public static string Push_DailyQuestsRefreshed => Get("Push_DailyQuestsRefreshed");

		public static string Push_GemFused => Get("Push_GemFused");

		public static string Push_HealingFinished => Get("Push_HealingFinished");

		public static string Push_HeroEnergyRecovered => Get("Push_HeroEnergyRecovered");

		public static string Push_ItemCrafted => Get("Push_ItemCrafted");

		public static string Push_MarchReturned => Get("Push_MarchReturned");

		/// <summary>
		/// Push_NewMessageReceived comes before Push_NewsPosted for the same reason: 'M' (77) sorts
		/// below 's' (115).
		/// </summary>
		public static string Push_NewMessageReceived => Get("Push_NewMessageReceived");

		public static string Push_NewsPosted => Get("Push_NewsPosted");

		public static string Push_RemoteAttackRegistered => Get("Push_RemoteAttackRegistered");

		public static string Push_ResearchFinished => Get("Push_ResearchFinished");

		public static string Push_SatelliteNewEvent => Get("Push_SatelliteNewEvent");

		public static string Push_ScoutChestReady => Get("Push_ScoutChestReady");

		public static string Push_SecondBuilderExpiringSoon => Get("Push_SecondBuilderExpiringSoon");

		public static string Push_SecondResearcherExpiringSoon => Get("Push_SecondResearcherExpiringSoon");

		/// <summary>
		/// Push_ShieldDropsIn5Minutes precedes Push_ShieldDropsInHour since the digit '5' (53) is
		/// lower than 'H' (72).
		/// </summary>
		public static string Push_ShieldDropsIn5Minutes => Get("Push_ShieldDropsIn5Minutes");

		public static string Push_ShieldDropsInHour => Get("Push_ShieldDropsInHour");

		public static string Push_SpecialOfferReady => Get("Push_SpecialOfferReady");

		public static string Push_TradeConvoyReceived => Get("Push_TradeConvoyReceived");

		public static string Push_TrainingFinished => Get("Push_TrainingFinished");

		/// <summary>
		/// Push_Undefined is fetched like any other key. Nothing in this class maps other values
		/// onto it, so any use as a fallback is decided by its callers.
		/// </summary>
		public static string Push_Undefined => Get("Push_Undefined");

		public static string Push_VipExpired => Get("Push_VipExpired");

		/// <summary>
		/// PutComment follows every Push key because "Pus" and "Put" differ at 's' (115) versus 't'
		/// (116).
		/// </summary>
		public static string PutComment => Get("PutComment");

		/// <summary>
		/// QDaily_Tab and QRecomended_Tab come before the Quarry and Quest keys because capital 'D'
		/// and 'R' have lower codes than the lowercase 'u' those keys carry second.
		/// </summary>
		public static string QDaily_Tab => Get("QDaily_Tab");

		public static string QRecomended_Tab => Get("QRecomended_Tab");

		/// <summary>
		/// The Quarry keys order as Quarry2_Desc, QuarryResourceCapacity, QuarryShort_Desc,
		/// Quarry_Desc, Quarry_Name, since '2' (50) &lt; 'R' (82) &lt; 'S' (83) &lt; '_' (95).
		/// </summary>
		public static string Quarry2_Desc => Get("Quarry2_Desc");

		public static string QuarryResourceCapacity => Get("QuarryResourceCapacity");

		public static string QuarryShort_Desc => Get("QuarryShort_Desc");

		public static string Quarry_Desc => Get("Quarry_Desc");

		public static string Quarry_Name => Get("Quarry_Name");

		public static string QuestInfo_Tab => Get("QuestInfo_Tab");

		/// <summary>
		/// These six QuestRarity keys are separate from the seven Rarity_ keys further down. Each
		/// is its own Get call, so a term changed in one set leaves the matching tier in the other
		/// untouched.
		/// </summary>
		public static string QuestRarity_Epic => Get("QuestRarity_Epic");

		public static string QuestRarity_Legendary => Get("QuestRarity_Legendary");

		public static string QuestRarity_Rare => Get("QuestRarity_Rare");

		public static string QuestRarity_Simple => Get("QuestRarity_Simple");

		public static string QuestRarity_Unusual => Get("QuestRarity_Unusual");

		public static string QuestRarity_Usual => Get("QuestRarity_Usual");

		public static string QuestReward => Get("QuestReward");

		public static string QuestReward_Hint => Get("QuestReward_Hint");

		/// <summary>
		/// "Quests" is a prefix of every following Quests key, so it sorts first. QuestReward sits
		/// above it because 'R' (82) &lt; 's' (115).
		/// </summary>
		public static string Quests => Get("Quests");

		public static string QuestsBuyCard => Get("QuestsBuyCard");

		/// <summary>
		/// The goal keys are numbered 1 to 3 for Alliance and for Personal, and the digit is part
		/// of each literal rather than computed. Adding a fourth goal therefore means adding a new
		/// property.
		/// </summary>
		public static string QuestsGoalAlliance1_Desc => Get("QuestsGoalAlliance1_Desc");

		public static string QuestsGoalAlliance2_Desc => Get("QuestsGoalAlliance2_Desc");

		public static string QuestsGoalAlliance3_Desc => Get("QuestsGoalAlliance3_Desc");

		public static string QuestsGoalPersonal1_Desc => Get("QuestsGoalPersonal1_Desc");

		public static string QuestsGoalPersonal2_Desc => Get("QuestsGoalPersonal2_Desc");

		public static string QuestsGoalPersonal3_Desc => Get("QuestsGoalPersonal3_Desc");

		/// <summary>
		/// QuestsGoal_Name follows QuestsGoalPersonal3_Desc because '_' (95) is above 'P' (80).
		/// </summary>
		public static string QuestsGoal_Name => Get("QuestsGoal_Name");

		/// <summary>
		/// The whole Quests_ block comes after the QuestsGoal keys because '_' (95) sorts above 'G'
		/// (71). Within it, Build precedes Research, which precedes Tab.
		/// </summary>
		public static string Quests_BuildDescTemplate => Get("Quests_BuildDescTemplate");

		public static string Quests_BuildNameTemplate => Get("Quests_BuildNameTemplate");

		public static string Quests_ResearchDescTemplate => Get("Quests_ResearchDescTemplate");

		public static string Quests_ResearchNameTemplate => Get("Quests_ResearchNameTemplate");

		public static string Quests_Tab => Get("Quests_Tab");

		/// <summary>
		/// Six unit groups (Archers, Beasts, Cavalry, Infantry, Siege, Spies) each have tiers 1 to
		/// 4 with a _Desc and a _Name key: 6 × 4 × 2 = 48 properties. No code builds these keys
		/// from a tier number, so a caller wanting tier n must pick the property itself.
		/// </summary>
		public static string Quests_TrainArchers1_Desc => Get("Quests_TrainArchers1_Desc");

		public static string Quests_TrainArchers1_Name => Get("Quests_TrainArchers1_Name");

		public static string Quests_TrainArchers2_Desc => Get("Quests_TrainArchers2_Desc");

		public static string Quests_TrainArchers2_Name => Get("Quests_TrainArchers2_Name");

		public static string Quests_TrainArchers3_Desc => Get("Quests_TrainArchers3_Desc");

		public static string Quests_TrainArchers3_Name => Get("Quests_TrainArchers3_Name");

		public static string Quests_TrainArchers4_Desc => Get("Quests_TrainArchers4_Desc");

		public static string Quests_TrainArchers4_Name => Get("Quests_TrainArchers4_Name");

		public static string Quests_TrainBeasts1_Desc => Get("Quests_TrainBeasts1_Desc");

		public static string Quests_TrainBeasts1_Name => Get("Quests_TrainBeasts1_Name");

		public static string Quests_TrainBeasts2_Desc => Get("Quests_TrainBeasts2_Desc");

		public static string Quests_TrainBeasts2_Name => Get("Quests_TrainBeasts2_Name");

		public static string Quests_TrainBeasts3_Desc => Get("Quests_TrainBeasts3_Desc");

		public static string Quests_TrainBeasts3_Name => Get("Quests_TrainBeasts3_Name");

		public static string Quests_TrainBeasts4_Desc => Get("Quests_TrainBeasts4_Desc");

		public static string Quests_TrainBeasts4_Name => Get("Quests_TrainBeasts4_Name");

		public static string Quests_TrainCavalry1_Desc => Get("Quests_TrainCavalry1_Desc");

		public static string Quests_TrainCavalry1_Name => Get("Quests_TrainCavalry1_Name");

		public static string Quests_TrainCavalry2_Desc => Get("Quests_TrainCavalry2_Desc");

		public static string Quests_TrainCavalry2_Name => Get("Quests_TrainCavalry2_Name");

		public static string Quests_TrainCavalry3_Desc => Get("Quests_TrainCavalry3_Desc");

		public static string Quests_TrainCavalry3_Name => Get("Quests_TrainCavalry3_Name");

		public static string Quests_TrainCavalry4_Desc => Get("Quests_TrainCavalry4_Desc");

		public static string Quests_TrainCavalry4_Name => Get("Quests_TrainCavalry4_Name");

		/// <summary>
		/// Quests_TrainDescTemplate lands between the Cavalry and Infantry groups because 'D' (68)
		/// falls between 'C' (67) and 'I' (73).
		/// </summary>
		public static string Quests_TrainDescTemplate => Get("Quests_TrainDescTemplate");

		public static string Quests_TrainInfantry1_Desc => Get("Quests_TrainInfantry1_Desc");

		public static string Quests_TrainInfantry1_Name => Get("Quests_TrainInfantry1_Name");

		public static string Quests_TrainInfantry2_Desc => Get("Quests_TrainInfantry2_Desc");

		public static string Quests_TrainInfantry2_Name => Get("Quests_TrainInfantry2_Name");

		public static string Quests_TrainInfantry3_Desc => Get("Quests_TrainInfantry3_Desc");

		public static string Quests_TrainInfantry3_Name => Get("Quests_TrainInfantry3_Name");

		public static string Quests_TrainInfantry4_Desc => Get("Quests_TrainInfantry4_Desc");

		public static string Quests_TrainInfantry4_Name => Get("Quests_TrainInfantry4_Name");

		/// <summary>
		/// Quests_TrainNameTemplate sits between Infantry and Siege by the same rule: 'N' (78) lies
		/// between 'I' (73) and 'S' (83).
		/// </summary>
		public static string Quests_TrainNameTemplate => Get("Quests_TrainNameTemplate");

		public static string Quests_TrainSiege1_Desc => Get("Quests_TrainSiege1_Desc");

		public static string Quests_TrainSiege1_Name => Get("Quests_TrainSiege1_Name");

		public static string Quests_TrainSiege2_Desc => Get("Quests_TrainSiege2_Desc");

		public static string Quests_TrainSiege2_Name => Get("Quests_TrainSiege2_Name");

		public static string Quests_TrainSiege3_Desc => Get("Quests_TrainSiege3_Desc");

		public static string Quests_TrainSiege3_Name => Get("Quests_TrainSiege3_Name");

		public static string Quests_TrainSiege4_Desc => Get("Quests_TrainSiege4_Desc");

		public static string Quests_TrainSiege4_Name => Get("Quests_TrainSiege4_Name");

		public static string Quests_TrainSpies1_Desc => Get("Quests_TrainSpies1_Desc");

		public static string Quests_TrainSpies1_Name => Get("Quests_TrainSpies1_Name");

		public static string Quests_TrainSpies2_Desc => Get("Quests_TrainSpies2_Desc");

		public static string Quests_TrainSpies2_Name => Get("Quests_TrainSpies2_Name");

		public static string Quests_TrainSpies3_Desc => Get("Quests_TrainSpies3_Desc");

		public static string Quests_TrainSpies3_Name => Get("Quests_TrainSpies3_Name");

		public static string Quests_TrainSpies4_Desc => Get("Quests_TrainSpies4_Desc");

		public static string Quests_TrainSpies4_Name => Get("Quests_TrainSpies4_Name");

		public static string Quests_UpgradeDescTemplate => Get("Quests_UpgradeDescTemplate");

		public static string Quests_UpgradeNameTemplate => Get("Quests_UpgradeNameTemplate");

		/// <summary>
		/// The QuickSearch keys follow every Quests key because "Que" and "Qui" differ at 'e' (101)
		/// versus 'i' (105).
		/// </summary>
		public static string QuickSearchNotFound_Desc => Get("QuickSearchNotFound_Desc");

		public static string QuickSearchNotFound_Title => Get("QuickSearchNotFound_Title");

		public static string QuickSearchSettingsLevel => Get("QuickSearchSettingsLevel");

		public static string QuickSearchSettingsType => Get("QuickSearchSettingsType");

		/// <summary>
		/// The Settings_ keys come after QuickSearchSettingsType because 'T' (84) is lower than '_'
		/// (95).
		/// </summary>
		public static string QuickSearchSettings_Desc => Get("QuickSearchSettings_Desc");

		public static string QuickSearchSettings_Title => Get("QuickSearchSettings_Title");

		public static string QuickSearchTutorial_Text => Get("QuickSearchTutorial_Text");

		public static string QuitTheAlliance => Get("QuitTheAlliance");

		/// <summary>
		/// Quit_Alliance_Confirm follows QuitTheAlliance since 'T' (84) sorts before '_' (95).
		/// </summary>
		public static string Quit_Alliance_Confirm => Get("Quit_Alliance_Confirm");

		public static string RandomAllieneceBanner_Hint => Get("RandomAllieneceBanner_Hint");

		/// <summary>
		/// Random_Hint comes after RandomAllieneceBanner_Hint because 'A' (65) is below '_' (95).
		/// </summary>
		public static string Random_Hint => Get("Random_Hint");

		public static string RankPositionEvent => Get("RankPositionEvent");

		/// <summary>
		/// The order RankWithDots_Hint, Rank_Hint, RankingAllinces_Tab follows from 'W' (87) &lt;
		/// '_' (95) &lt; 'i' (105) at the fifth character.
		/// </summary>
		public static string RankWithDots_Hint => Get("RankWithDots_Hint");

		public static string Rank_Hint => Get("Rank_Hint");

		public static string RankingAllinces_Tab => Get("RankingAllinces_Tab");

		public static string RankingPositionOverAll => Get("RankingPositionOverAll");

		public static string RankingUsers_Tab => Get("RankingUsers_Tab");

		/// <summary>
		/// Rarity_Hint sits among the tier names because 'H' falls alphabetically between 'E' and
		/// 'L'. Nothing in the code marks it as a different kind of key.
		/// </summary>
		public static string Rarity_Epic => Get("Rarity_Epic");

		public static string Rarity_Hint => Get("Rarity_Hint");

		public static string Rarity_Legendary => Get("Rarity_Legendary");

		public static string Rarity_Rare => Get("Rarity_Rare");

		public static string Rarity_Simple => Get("Rarity_Simple");

		public static string Rarity_Unusual => Get("Rarity_Unusual");

		public static string Rarity_Usual => Get("Rarity_Usual");

		/// <summary>
		/// RatingTab_Global and RatingTab_Kingdom precede Rating_Tab ('T' 84 &lt; '_' 95), which in
		/// turn precedes Ratings ('_' 95 &lt; 's' 115).
		/// </summary>
		public static string RatingTab_Global => Get("RatingTab_Global");

		public static string RatingTab_Kingdom => Get("RatingTab_Kingdom");

		public static string Rating_Tab => Get("Rating_Tab");

		public static string Ratings => Get("Ratings");

		public static string ReachingServerKey => Get("ReachingServerKey");

		/// <summary>
		/// Read_all_news sorts after ReachingServerKey ('c' 99 &lt; 'd' 100) and before
		/// ReadyToJointAttak_Tab ('_' 95 &lt; 'y' 121).
		/// </summary>
		public static string Read_all_news => Get("Read_all_news");

		public static string ReadyToJointAttak_Tab => Get("ReadyToJointAttak_Tab");

		public static string ReagentsLack_Desc => Get("ReagentsLack_Desc");

		public static string ReagentsLack_Title => Get("ReagentsLack_Title");

		public static string ReassignAllienceRolesTab => Get("ReassignAllienceRolesTab");

		/// <summary>
		/// Recall is a prefix of the four RecallX keys that follow, so it orders ahead of them.
		/// </summary>
		public static string Recall => Get("Recall");

		public static string RecallArmyConfirm => Get("RecallArmyConfirm");

		public static string RecallJointAttackMarch_Confirm => Get("RecallJointAttackMarch_Confirm");

		public static string RecallMarchDescription => Get("RecallMarchDescription");

		public static string RecallMarch_Tab => Get("RecallMarch_Tab");

		/// <summary>
		/// Received precedes Receiver because 'd' (100) is lower than 'r' (114). The ReceivedX keys
		/// sit between them since a prefix sorts first.
		/// </summary>
		public static string Received => Get("Received");

		public static string ReceivedForCompletingQuestsStatName => Get("ReceivedForCompletingQuestsStatName");

		public static string ReceivedForCompletingTasksStatName => Get("ReceivedForCompletingTasksStatName");

		public static string ReceivedFromClansmenStatName => Get("ReceivedFromClansmenStatName");

		public static string ReceivedTradeConvoy => Get("ReceivedTradeConvoy");

		public static string Receiver => Get("Receiver");

		public static string Reconnect => Get("Reconnect");

		public static string ReferralButton => Get("ReferralButton");

		public static string ReferralProgramChestLootPopUp_Desc => Get("ReferralProgramChestLootPopUp_Desc");

		/// <summary>
		/// The four ReferralProgramCodeField keys (BusyFinished, CitadelLvlExceeded,
		/// EnterSuccessful, Free) are distinct literals. The code provides no mapping from a status
		/// value to one of them.
		/// </summary>
		public static string ReferralProgramCodeFieldBusyFinished_Desc => Get("ReferralProgramCodeFieldBusyFinished_Desc");

		public static string ReferralProgramCodeFieldCitadelLvlExceeded_Desc => Get("ReferralProgramCodeFieldCitadelLvlExceeded_Desc");

		public static string ReferralProgramCodeFieldEnterSuccessful_Desc => Get("ReferralProgramCodeFieldEnterSuccessful_Desc");

		public static string ReferralProgramCodeFieldFree_Desc => Get("ReferralProgramCodeFieldFree_Desc");

		/// <summary>
		/// The ReportKind keys come in _Desc/_Name pairs. CompletedByMyCode sorts before
		/// Completed_Report because 'B' (66) &lt; 'R' (82).
		/// </summary>
		public static string ReferralProgramCompletedByMyCodeReportKind_Desc => Get("ReferralProgramCompletedByMyCodeReportKind_Desc");

		public static string ReferralProgramCompletedByMyCodeReportKind_Name => Get("ReferralProgramCompletedByMyCodeReportKind_Name");

		public static string ReferralProgramCompletedReportKind_Desc => Get("ReferralProgramCompletedReportKind_Desc");

		public static string ReferralProgramCompletedReportKind_Name => Get("ReferralProgramCompletedReportKind_Name");

		public static string ReferralProgramMilestoneAchievedReportKind_Desc => Get("ReferralProgramMilestoneAchievedReportKind_Desc");

		public static string ReferralProgramMilestoneAchievedReportKind_Name => Get("ReferralProgramMilestoneAchievedReportKind_Name");

		public static string ReferralProgramPersonalCode_Name => Get("ReferralProgramPersonalCode_Name");

		public static string ReferralProgramProgressEmpty => Get("ReferralProgramProgressEmpty");

		public static string ReferralProgramProgress_Desc => Get("ReferralProgramProgress_Desc");

		public static string ReferralProgram_Desc => Get("ReferralProgram_Desc");

		public static string ReferralTab => Get("ReferralTab");

		public static string Refresh => Get("Refresh");

		public static string RegulatedText_Name => Get("RegulatedText_Name");

		/// <summary>
		/// Reinfocement_Stat precedes Reinforcement because the strings agree through "Reinfo" and
		/// then 'c' (99) &lt; 'r' (114). Get receives exactly this spelling.
		/// </summary>
		public static string Reinfocement_Stat => Get("Reinfocement_Stat");

		public static string Reinforcement => Get("Reinforcement");

		public static string ReinforcementBattlesLostStat => Get("ReinforcementBattlesLostStat");

		public static string ReinforcementBattlesTotalStat => Get("ReinforcementBattlesTotalStat");

		public static string ReinforcementBattlesWonStat => Get("ReinforcementBattlesWonStat");

		public static string ReinforcementCount => Get("ReinforcementCount");

		public static string ReinforcementReceiverIsInDifferentAlliance_Report => Get("ReinforcementReceiverIsInDifferentAlliance_Report");

		/// <summary>
		/// ReinforcementRecieved follows ReinforcementReceiverIsInDifferentAlliance_Report because
		/// "Rece" and "Reci" differ at 'e' (101) versus 'i' (105).
		/// </summary>
		public static string ReinforcementRecieved => Get("ReinforcementRecieved");

		public static string ReinforcementSend => Get("ReinforcementSend");

		public static string ReinforcementTroopsKilledStat => Get("ReinforcementTroopsKilledStat");

		public static string ReinforcementTroopsLostStat => Get("ReinforcementTroopsLostStat");

		/// <summary>
		/// Reinforcement_Tab falls between ReinforcementTroopsLostStat and ReinforcementsCapacity,
		/// since 'T' (84) &lt; '_' (95) &lt; 's' (115).
		/// </summary>
		public static string Reinforcement_Tab => Get("Reinforcement_Tab");

		public static string ReinforcementsCapacity => Get("ReinforcementsCapacity");

		public static string ReinforcementsTotalArmy => Get("ReinforcementsTotalArmy");

		public static string ReinforcementsTotalSquads => Get("ReinforcementsTotalSquads");

		/// <summary>
		/// ReinforcingMarch comes after every Reinforcement key because "Reinforce" and "Reinforci"
		/// differ at 'e' versus 'i'.
		/// </summary>
		public static string ReinforcingMarch => Get("ReinforcingMarch");

		public static string Reject => Get("Reject");

		public static string RejectButton_Text => Get("RejectButton_Text");

		public static string RejectInvite => Get("RejectInvite");

		public static string RejectJointAttackMarch_Confirm => Get("RejectJointAttackMarch_Confirm");

		public static string RejectRequest => Get("RejectRequest");

		/// <summary>
		/// Remain_time precedes RemainingTimeToSetTax since '_' (95) is lower than 'i' (105).
		/// </summary>
		public static string Remain_time => Get("Remain_time");

		public static string RemainingTimeToSetTax => Get("RemainingTimeToSetTax");

		public static string Remove => Get("Remove");

		public static string RemoveGem => Get("RemoveGem");

		public static string RemoveGemShop_Tab => Get("RemoveGemShop_Tab");

		public static string RemoveItem => Get("RemoveItem");

		/// <summary>
		/// RemovedFromJointAttack_Report follows RemoveItem because uppercase 'I' (73) is below
		/// lowercase 'd' (100).
		/// </summary>
		public static string RemovedFromJointAttack_Report => Get("RemovedFromJointAttack_Report");

		public static string Report_AllLosses => Get("Report_AllLosses");

		public static string Report_PersonalLosses => Get("Report_PersonalLosses");

		/// <summary>
		/// Report_info comes after Report_PersonalLosses because lowercase 'i' (105) outranks every
		/// capital. Reports follows all Report_ keys since '_' (95) &lt; 's' (115).
		/// </summary>
		public static string Report_info => Get("Report_info");

		public static string Reports => Get("Reports");

		public static string RequirementsLabel => Get("RequirementsLabel");

		public static string ResearchBonus_Stat => Get("ResearchBonus_Stat");

		public static string ResearchCardsTab => Get("ResearchCardsTab");

		public static string ResearchInProcess => Get("ResearchInProcess");

		public static string ResearchNotification => Get("ResearchNotification");

		public static string ResearchNotificationInfo => Get("ResearchNotificationInfo");

		public static string ResearchProvider_Name => Get("ResearchProvider_Name");

		public static string ResearchSpeedPercentEvent_Desc => Get("ResearchSpeedPercentEvent_Desc");

		/// <summary>
		/// ResearchSpeedPercent_CategoryDesc follows ResearchSpeedPercentEvent_Desc because 'E'
		/// (69) is below '_' (95).
		/// </summary>
		public static string ResearchSpeedPercent_CategoryDesc => Get("ResearchSpeedPercent_CategoryDesc");

		public static string ResearchSpeedPercent_Desc => Get("ResearchSpeedPercent_Desc");

		/// <summary>
		/// The trailing 1 is part of the literal, not an index. _Desc1 sorts right after _Desc
		/// because a prefix orders first.
		/// </summary>
		public static string ResearchSpeedPercent_Desc1 => Get("ResearchSpeedPercent_Desc1");

		/// <summary>
		/// This is the last key here and the highest in ordinal order. A new key that sorts above
		/// it goes below this line.
		/// </summary>
		public static string ResearchSpeedPercent_Name => Get("ResearchSpeedPercent_Name");
	}
}
