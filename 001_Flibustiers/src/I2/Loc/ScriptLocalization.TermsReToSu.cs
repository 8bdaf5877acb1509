/*
 * Gives each translatable interface text a typed static property, so callers write
 * ScriptLocalization.Save instead of passing a raw key string. Every property is a getter that
 * hands one fixed string literal to Get and returns the result unchanged. This code holds no
 * field, cache or other state. Because the body runs on every read, two reads of the same property
 * make two Get calls, and each result reflects whatever Get returns at that moment. No call order
 * is needed: any property can be read at any time, in any sequence.
 */
namespace I2.Loc
{
	public static partial class ScriptLocalization
	{
		/// <summary>
		/// Throughout the class, the literal passed to Get is spelled exactly like the property
		/// name; for example, Research_Desc reads the key "Research_Desc". The compiler does not
		/// link the two. Renaming a property leaves its lookup unchanged, while editing the literal
		/// changes which entry is read, and no build error will reveal a mismatch. Whatever Get
		/// returns, null or empty included, reaches the caller with no check or default added here.
		/// </summary>
		public static string ResearchUpgradeMessage => Get("ResearchUpgradeMessage");

		/// <summary>
		/// Many entries come as a _Name and _Desc pair for one subject. Each half is a separate
		/// lookup, so a screen that shows both makes two Get calls and may use either result on its
		/// own.
		/// </summary>
		public static string Research_Desc => Get("Research_Desc");

		public static string Research_Name => Get("Research_Name");

		/// <summary>
		/// ResearchesLearned and ResearchesLearnedShort read two distinct keys. The Short text is
		/// its own stored entry; nothing here derives it from the longer one by trimming.
		/// </summary>
		public static string ResearchesLearned => Get("ResearchesLearned");

		public static string ResearchesLearnedShort => Get("ResearchesLearnedShort");

		/// <summary>
		/// Suffixes such as _Hint, _Report, _Tab, _Title and _Stat are only part of the key string.
		/// They change nothing in how this code fetches the text, which is always a single Get call
		/// with the literal.
		/// </summary>
		public static string ResetHeroSkills_Hint => Get("ResetHeroSkills_Hint");

		public static string ResourceDepositIsAlreadyOccupiedByAlly_Report => Get("ResourceDepositIsAlreadyOccupiedByAlly_Report");

		public static string ResourceHelpCapacityValue_Name => Get("ResourceHelpCapacityValue_Name");

		public static string ResourceLocationYielding => Get("ResourceLocationYielding");

		public static string ResourceProductionSpeedPercent_CategoryDesc => Get("ResourceProductionSpeedPercent_CategoryDesc");

		public static string ResourceProductionSpeedPercent_Desc => Get("ResourceProductionSpeedPercent_Desc");

		public static string ResourceProductionSpeedPercent_Name => Get("ResourceProductionSpeedPercent_Name");

		/// <summary>
		/// Resources, Resources_Stat and ResourcesShop_Tab are three unrelated keys despite the
		/// shared start. Reading one never reads or combines the others.
		/// </summary>
		public static string Resources => Get("Resources");

		public static string ResourcesAid_Stat => Get("ResourcesAid_Stat");

		public static string ResourcesAid_Tab => Get("ResourcesAid_Tab");

		public static string ResourcesCountForTradeStat => Get("ResourcesCountForTradeStat");

		/// <summary>
		/// The three alliance and three personal goal descriptions carry their number inside the
		/// key. This class offers only fixed properties and no indexed lookup, so a caller that
		/// chooses a goal by number must map 1, 2 or 3 to the matching property itself.
		/// </summary>
		public static string ResourcesGoalAlliance1_Desc => Get("ResourcesGoalAlliance1_Desc");

		public static string ResourcesGoalAlliance2_Desc => Get("ResourcesGoalAlliance2_Desc");

		public static string ResourcesGoalAlliance3_Desc => Get("ResourcesGoalAlliance3_Desc");

		public static string ResourcesGoalPersonal1_Desc => Get("ResourcesGoalPersonal1_Desc");

		public static string ResourcesGoalPersonal2_Desc => Get("ResourcesGoalPersonal2_Desc");

		public static string ResourcesGoalPersonal3_Desc => Get("ResourcesGoalPersonal3_Desc");

		public static string ResourcesGoal_Name => Get("ResourcesGoal_Name");

		public static string ResourcesLack_Desc => Get("ResourcesLack_Desc");

		/// <summary>
		/// ResourcesLack_Title and ResourcesLack_Desc are read separately, as are SilverLack_Title
		/// and SilverLack_Desc further down. A dialog needing both makes two reads.
		/// </summary>
		public static string ResourcesLack_Title => Get("ResourcesLack_Title");

		public static string ResourcesProtectionValue_Name => Get("ResourcesProtectionValue_Name");

		public static string ResourcesShop_Tab => Get("ResourcesShop_Tab");

		public static string Resources_Stat => Get("Resources_Stat");

		/// <summary>
		/// Keys in this group keep their spelling exactly as written, such as "Ressurection" here
		/// and "Resurrect" just below. These are different strings passed to Get, so a new caller
		/// must pick the property whose literal matches the stored entry.
		/// </summary>
		public static string RessurectionCostPercentEvent_Desc => Get("RessurectionCostPercentEvent_Desc");

		/// <summary>
		/// The trailing 1 is part of both the name and the key. Reading this property passes
		/// "RessurectionCostPercent_Desc1" to Get and never a key without the digit.
		/// </summary>
		public static string RessurectionCostPercent_Desc1 => Get("RessurectionCostPercent_Desc1");

		public static string RessurectionCostPercent_Name => Get("RessurectionCostPercent_Name");

		public static string Ressurection_Desc => Get("Ressurection_Desc");

		public static string Ressurection_Title => Get("Ressurection_Title");

		public static string Restore => Get("Restore");

		public static string RestrictionsText_Hint => Get("RestrictionsText_Hint");

		public static string Result => Get("Result");

		public static string Resurrect => Get("Resurrect");

		public static string ResurrectionInfo => Get("ResurrectionInfo");

		public static string Resurrection_Tab => Get("Resurrection_Tab");

		public static string Return => Get("Return");

		public static string Reward => Get("Reward");

		public static string RewardHeroExp => Get("RewardHeroExp");

		public static string RewardPower => Get("RewardPower");

		public static string RewardsPanelTitle => Get("RewardsPanelTitle");

		/// <summary>
		/// Each alliance role has a Name key and a Desc key built from the same Role_ prefix.
		/// Nothing here lists the roles, so adding a role means adding both properties by hand with
		/// matching literals.
		/// </summary>
		public static string Role_ChiefRole_Desc => Get("Role_ChiefRole_Desc");

		public static string Role_ChiefRole_Name => Get("Role_ChiefRole_Name");

		public static string Role_PunishedRole_Desc => Get("Role_PunishedRole_Desc");

		public static string Role_PunishedRole_Name => Get("Role_PunishedRole_Name");

		public static string Role_RecruiterRole_Desc => Get("Role_RecruiterRole_Desc");

		public static string Role_RecruiterRole_Name => Get("Role_RecruiterRole_Name");

		public static string Role_TreasurerRole_Desc => Get("Role_TreasurerRole_Desc");

		public static string Role_TreasurerRole_Name => Get("Role_TreasurerRole_Name");

		public static string Role_WarmongerRole_Desc => Get("Role_WarmongerRole_Desc");

		public static string Role_WarmongerRole_Name => Get("Role_WarmongerRole_Name");

		public static string Roles_Hint => Get("Roles_Hint");

		public static string Rookie_Name => Get("Rookie_Name");

		public static string Rookie_NameSingle => Get("Rookie_NameSingle");

		public static string RuinsLoot_Desc => Get("RuinsLoot_Desc");

		/// <summary>
		/// The ruins state and timer texts are separate keys. Which one a screen shows for the
		/// current state is decided by the caller, not by this class.
		/// </summary>
		public static string Ruins_ActiveState => Get("Ruins_ActiveState");

		public static string Ruins_DeclineState => Get("Ruins_DeclineState");

		public static string Ruins_Desc => Get("Ruins_Desc");

		public static string Ruins_Instruction => Get("Ruins_Instruction");

		public static string Ruins_Name => Get("Ruins_Name");

		public static string Ruins_TimeToDecline => Get("Ruins_TimeToDecline");

		/// <summary>
		/// The literal is "Ruins_TimeToReinforsment" and must match the stored key character for
		/// character. Any other spelling is a different string and would read a different entry.
		/// </summary>
		public static string Ruins_TimeToReinforsment => Get("Ruins_TimeToReinforsment");

		public static string RunGameInGameCenter => Get("RunGameInGameCenter");

		/// <summary>
		/// Each language has a _LocalName key and a _Name key, read independently. Which one
		/// appears on a screen is left to the caller.
		/// </summary>
		public static string Russian_LocalName => Get("Russian_LocalName");

		public static string Russian_Name => Get("Russian_Name");

		public static string SameAlliance => Get("SameAlliance");

		public static string SameAlliance_Report => Get("SameAlliance_Report");

		/// <summary>
		/// Short common words such as Save, Select and Show are read the same way as long texts.
		/// Reading Save runs Get("Save") once and returns that result as is.
		/// </summary>
		public static string Save => Get("Save");

		public static string Sawmill2_Desc => Get("Sawmill2_Desc");

		public static string SawmillResourceCapacity => Get("SawmillResourceCapacity");

		public static string SawmillShort_Desc => Get("SawmillShort_Desc");

		public static string Sawmill_Desc => Get("Sawmill_Desc");

		public static string Sawmill_Name => Get("Sawmill_Name");

		/// <summary>
		/// Monster entries such as SeaGolem have a base key plus variants with a suffix, such as
		/// _Desert and _Ice. Each property reads only its own key; this class does not fall back
		/// from a variant to the base.
		/// </summary>
		public static string SeaGolem => Get("SeaGolem");

		public static string SeaGolem_Desert => Get("SeaGolem_Desert");

		public static string SeaGolem_Ice => Get("SeaGolem_Ice");

		public static string SeaGolem_description => Get("SeaGolem_description");

		public static string SearchButton_Hint => Get("SearchButton_Hint");

		public static string SecondBuild_CategoryDesc => Get("SecondBuild_CategoryDesc");

		public static string SecondBuild_CategoryName => Get("SecondBuild_CategoryName");

		public static string SecondBuild_Desc => Get("SecondBuild_Desc");

		public static string SecondBuild_Name => Get("SecondBuild_Name");

		public static string SecondBuilderNothingToBuild => Get("SecondBuilderNothingToBuild");

		public static string SecondBuilderResearcherHire_Button => Get("SecondBuilderResearcherHire_Button");

		public static string SecondBuilderResearcherTimer => Get("SecondBuilderResearcherTimer");

		public static string SecondBuilderResearcher_Title => Get("SecondBuilderResearcher_Title");

		public static string SecondBuilderSlotBusy => Get("SecondBuilderSlotBusy");

		public static string SecondBuilderSlotFree => Get("SecondBuilderSlotFree");

		public static string SecondBuilderSlotPurchase => Get("SecondBuilderSlotPurchase");

		public static string SecondBuilderTab_Name => Get("SecondBuilderTab_Name");

		public static string SecondBuilderTimer => Get("SecondBuilderTimer");

		/// <summary>
		/// SecondFormat, SecondFormatLong, SecondFormatLongFew and SecondFormatLongSingle are four
		/// separate keys. Nothing here chooses among them, so any choice among the variants is made
		/// by the caller.
		/// </summary>
		public static string SecondFormat => Get("SecondFormat");

		public static string SecondFormatLong => Get("SecondFormatLong");

		public static string SecondFormatLongFew => Get("SecondFormatLongFew");

		public static string SecondFormatLongSingle => Get("SecondFormatLongSingle");

		public static string SecondResearchTimer => Get("SecondResearchTimer");

		public static string SecondResearch_CategoryDesc => Get("SecondResearch_CategoryDesc");

		public static string SecondResearch_CategoryName => Get("SecondResearch_CategoryName");

		public static string SecondResearch_Desc => Get("SecondResearch_Desc");

		public static string SecondResearch_Name => Get("SecondResearch_Name");

		/// <summary>
		/// The second builder and the second researcher each have Busy, Free and Purchase slot
		/// keys. The sets are parallel but fully separate lookups, with no shared key between them.
		/// </summary>
		public static string SecondResearcherSlotBusy => Get("SecondResearcherSlotBusy");

		public static string SecondResearcherSlotFree => Get("SecondResearcherSlotFree");

		public static string SecondResearcherSlotPurchase => Get("SecondResearcherSlotPurchase");

		public static string SecondResearcherTab_Name => Get("SecondResearcherTab_Name");

		public static string Select => Get("Select");

		public static string SelectAll => Get("SelectAll");

		public static string SelectAvatar => Get("SelectAvatar");

		public static string SelectMaterialType_Hint => Get("SelectMaterialType_Hint");

		public static string SendBack => Get("SendBack");

		public static string SendMarch_Hint => Get("SendMarch_Hint");

		public static string SendMessage_Hint => Get("SendMessage_Hint");

		public static string SendReinforcements_Hint => Get("SendReinforcements_Hint");

		public static string SendRequest => Get("SendRequest");

		public static string SendResources_Hint => Get("SendResources_Hint");

		public static string Send_Hint => Get("Send_Hint");

		public static string Sender => Get("Sender");

		public static string SentToAllianceMatesStatName => Get("SentToAllianceMatesStatName");

		public static string SentWithDots => Get("SentWithDots");

		/// <summary>
		/// ServerError and ServerError_Report are distinct keys with no link between them in this
		/// code. The same holds for SameAlliance and SameAlliance_Report above.
		/// </summary>
		public static string ServerError => Get("ServerError");

		public static string ServerError_Report => Get("ServerError_Report");

		public static string ServerIsUnreachable => Get("ServerIsUnreachable");

		public static string ServerMaintenance => Get("ServerMaintenance");

		public static string SetBonuses => Get("SetBonuses");

		public static string SetStat_Bonus => Get("SetStat_Bonus");

		public static string SetTierUnlock_Name => Get("SetTierUnlock_Name");

		public static string SetsTechHint_1 => Get("SetsTechHint_1");

		public static string Sets_Hint => Get("Sets_Hint");

		public static string Sets_Name => Get("Sets_Name");

		/// <summary>
		/// Properties appear in the sort order of their keys. Keeping a new one in that order helps
		/// a reader find related texts, but the order has no effect on any lookup.
		/// </summary>
		public static string Settings => Get("Settings");

		public static string SettingsAnimationsInfo => Get("SettingsAnimationsInfo");

		public static string SettingsEffectsInfo => Get("SettingsEffectsInfo");

		public static string SettingsMusicInfo => Get("SettingsMusicInfo");

		public static string SettingsPushMessagesInfo => Get("SettingsPushMessagesInfo");

		public static string SettingsShadowsInfo => Get("SettingsShadowsInfo");

		public static string SettingsSoundInfo => Get("SettingsSoundInfo");

		public static string SettingsTab => Get("SettingsTab");

		public static string SettingsWaterInfo => Get("SettingsWaterInfo");

		public static string Settings_ChatTranslationLanguage => Get("Settings_ChatTranslationLanguage");

		public static string Settings_ChatTranslationLanguageDesc => Get("Settings_ChatTranslationLanguageDesc");

		public static string Shop => Get("Shop");

		public static string ShopHeroEnergy_Tab => Get("ShopHeroEnergy_Tab");

		public static string ShopHeroXP_Tab => Get("ShopHeroXP_Tab");

		public static string ShopPointsAmount_Name => Get("ShopPointsAmount_Name");

		/// <summary>
		/// ShopResources_Tab and the earlier ResourcesShop_Tab use the same words in a different
		/// order. They are two different literals, so they read two different entries.
		/// </summary>
		public static string ShopResources_Tab => Get("ShopResources_Tab");

		public static string ShopVipPoints_Tab => Get("ShopVipPoints_Tab");

		public static string Show => Get("Show");

		public static string ShowAll_Hint => Get("ShowAll_Hint");

		public static string ShrineOfWar2_Desc => Get("ShrineOfWar2_Desc");

		public static string ShrineOfWarShort_Desc => Get("ShrineOfWarShort_Desc");

		public static string ShrineOfWar_Desc => Get("ShrineOfWar_Desc");

		public static string ShrineOfWar_Name => Get("ShrineOfWar_Name");

		public static string ShrineOfWar_Tab => Get("ShrineOfWar_Tab");

		/// <summary>
		/// The siege tiers use lower-case _name and _desc, while many other groups use _Name and
		/// _Desc. Each literal keeps the case as written, and a string with changed case is a
		/// different argument to Get.
		/// </summary>
		public static string Siege1_desc => Get("Siege1_desc");

		public static string Siege1_name => Get("Siege1_name");

		public static string Siege2_desc => Get("Siege2_desc");

		public static string Siege2_name => Get("Siege2_name");

		public static string Siege3_desc => Get("Siege3_desc");

		public static string Siege3_name => Get("Siege3_name");

		public static string Siege4_desc => Get("Siege4_desc");

		public static string Siege4_name => Get("Siege4_name");

		public static string SiegeAttackPercent_Name => Get("SiegeAttackPercent_Name");

		public static string SiegeDefencePercent_Name => Get("SiegeDefencePercent_Name");

		/// <summary>
		/// The siege cost keys run from T1 to T5, while the spies cost keys below run from T1 to
		/// T4. Each tier is a fixed property, so a caller that reads by tier maps each tier to its
		/// property itself.
		/// </summary>
		public static string SiegeT1CostPercent_Name => Get("SiegeT1CostPercent_Name");

		public static string SiegeT2CostPercent_Name => Get("SiegeT2CostPercent_Name");

		public static string SiegeT3CostPercent_Name => Get("SiegeT3CostPercent_Name");

		public static string SiegeT4CostPercent_Name => Get("SiegeT4CostPercent_Name");

		public static string SiegeT5CostPercent_Name => Get("SiegeT5CostPercent_Name");

		public static string Siege_name => Get("Siege_name");

		public static string Silver => Get("Silver");

		public static string SilverAltar_Name => Get("SilverAltar_Name");

		public static string SilverGenerator => Get("SilverGenerator");

		public static string SilverGenerator_description => Get("SilverGenerator_description");

		public static string SilverLack_Desc => Get("SilverLack_Desc");

		public static string SilverLack_Title => Get("SilverLack_Title");

		public static string SilverProductionByBuildingsPerHourValue_Name => Get("SilverProductionByBuildingsPerHourValue_Name");

		public static string SilverProductionSpeedPercent_CategoryDesc => Get("SilverProductionSpeedPercent_CategoryDesc");

		public static string SilverProductionSpeedPercent_Desc => Get("SilverProductionSpeedPercent_Desc");

		public static string SilverProductionSpeedPercent_Name => Get("SilverProductionSpeedPercent_Name");

		public static string SilverProtectionValue_Name => Get("SilverProtectionValue_Name");

		public static string SilverSpot => Get("SilverSpot");

		public static string Silver_Name => Get("Silver_Name");

		public static string Silver_Stat => Get("Silver_Stat");

		public static string Silver_amount => Get("Silver_amount");

		public static string Simple => Get("Simple");

		public static string Size => Get("Size");

		public static string Skeleton => Get("Skeleton");

		public static string Skeleton_Forest => Get("Skeleton_Forest");

		public static string Skeleton_Ice => Get("Skeleton_Ice");

		public static string Skeleton_description => Get("Skeleton_description");

		public static string SkillPoints => Get("SkillPoints");

		public static string SkillUpgradeText => Get("SkillUpgradeText");

		public static string SkillUpgradedToMax => Get("SkillUpgradedToMax");

		public static string SkillValue_Stat => Get("SkillValue_Stat");

		public static string Skills => Get("Skills");

		/// <summary>
		/// Names ending in ID, such as SkillsButtonID, SkinButtonID and SpeedID, still return
		/// whatever text Get gives for that key. Nothing here treats them as identifiers or
		/// numbers.
		/// </summary>
		public static string SkillsButtonID => Get("SkillsButtonID");

		public static string SkillsUnlocked_Stat => Get("SkillsUnlocked_Stat");

		public static string Skills_Stat => Get("Skills_Stat");

		public static string SkinButtonID => Get("SkinButtonID");

		public static string SlotNumber => Get("SlotNumber");

		/// <summary>
		/// The Social keys are read like any other text. Their short name parts are kept exactly as
		/// written in both property and literal, and each is a separate lookup.
		/// </summary>
		public static string SocialFB => Get("SocialFB");

		public static string SocialGC => Get("SocialGC");

		public static string SocialGPS => Get("SocialGPS");

		public static string SocialLinkConflictPopup_Ask => Get("SocialLinkConflictPopup_Ask");

		public static string SocialLinkConflictPopup_Confirm => Get("SocialLinkConflictPopup_Confirm");

		public static string SocialLinkConflictPopup_Desc => Get("SocialLinkConflictPopup_Desc");

		public static string SocialLinkConflictPopup_Title => Get("SocialLinkConflictPopup_Title");

		public static string SocialMail => Get("SocialMail");

		public static string SocialMailRu => Get("SocialMailRu");

		public static string SocialMyWorld => Get("SocialMyWorld");

		public static string SocialOk => Get("SocialOk");

		public static string SocialProgressWarningPopUp_Desc => Get("SocialProgressWarningPopUp_Desc");

		public static string SocialProgressWarningPopUp_Title => Get("SocialProgressWarningPopUp_Title");

		public static string SocialTabInfoLink => Get("SocialTabInfoLink");

		public static string SocialTabTitle => Get("SocialTabTitle");

		public static string SocialVk => Get("SocialVk");

		public static string Sound => Get("Sound");

		public static string Spanish_LocalName => Get("Spanish_LocalName");

		public static string Spanish_Name => Get("Spanish_Name");

		public static string SpecialOfferGirl_Text => Get("SpecialOfferGirl_Text");

		public static string SpeedID => Get("SpeedID");

		public static string SpentOnBuildingsStatName => Get("SpentOnBuildingsStatName");

		public static string SpentOnResearchesStatName => Get("SpentOnResearchesStatName");

		public static string SpentOnTrainingStatName => Get("SpentOnTrainingStatName");

		public static string SpentOnUpkeepStatName => Get("SpentOnUpkeepStatName");

		public static string Spied => Get("Spied");

		public static string Spies1_desc => Get("Spies1_desc");

		public static string Spies1_name => Get("Spies1_name");

		public static string Spies2_desc => Get("Spies2_desc");

		public static string Spies2_name => Get("Spies2_name");

		public static string Spies3_desc => Get("Spies3_desc");

		public static string Spies3_name => Get("Spies3_name");

		public static string Spies4_desc => Get("Spies4_desc");

		public static string Spies4_name => Get("Spies4_name");

		public static string SpiesAbsent => Get("SpiesAbsent");

		public static string SpiesAttackPercent_Name => Get("SpiesAttackPercent_Name");

		public static string SpiesDefencePercent_Name => Get("SpiesDefencePercent_Name");

		public static string SpiesT1CostPercent_Name => Get("SpiesT1CostPercent_Name");

		public static string SpiesT2CostPercent_Name => Get("SpiesT2CostPercent_Name");

		public static string SpiesT3CostPercent_Name => Get("SpiesT3CostPercent_Name");

		public static string SpiesT4CostPercent_Name => Get("SpiesT4CostPercent_Name");

		public static string Spies_name => Get("Spies_name");

		public static string Spy => Get("Spy");

		public static string SpyMarch => Get("SpyMarch");

		public static string SpySpeedPercent_Name => Get("SpySpeedPercent_Name");

		public static string Staff2_Desc => Get("Staff2_Desc");

		public static string Staff_Desc => Get("Staff_Desc");

		/// <summary>
		/// Staff_Hint1 through Staff_Hint13 are thirteen separate properties. Text sort order
		/// places Hint10 to Hint13 before Hint2, which has no effect on lookups.
		/// </summary>
		public static string Staff_Hint1 => Get("Staff_Hint1");

		public static string Staff_Hint10 => Get("Staff_Hint10");

		public static string Staff_Hint11 => Get("Staff_Hint11");

		public static string Staff_Hint12 => Get("Staff_Hint12");

		public static string Staff_Hint13 => Get("Staff_Hint13");

		public static string Staff_Hint2 => Get("Staff_Hint2");

		public static string Staff_Hint3 => Get("Staff_Hint3");

		public static string Staff_Hint4 => Get("Staff_Hint4");

		public static string Staff_Hint5 => Get("Staff_Hint5");

		public static string Staff_Hint6 => Get("Staff_Hint6");

		public static string Staff_Hint7 => Get("Staff_Hint7");

		public static string Staff_Hint8 => Get("Staff_Hint8");

		public static string Staff_Hint9 => Get("Staff_Hint9");

		public static string Staff_Name => Get("Staff_Name");

		public static string Start => Get("Start");

		public static string Statistic => Get("Statistic");

		public static string Statistics_Tab => Get("Statistics_Tab");

		public static string Statistics_Title => Get("Statistics_Title");

		public static string Stock_Tab => Get("Stock_Tab");

		/// <summary>
		/// StolenByOtherPlayersStatName and StolenFromOtherPlayersStatName differ by one word and
		/// read separate keys. Swapping them in a caller would show the opposite label without any
		/// error.
		/// </summary>
		public static string StolenByOtherPlayersStatName => Get("StolenByOtherPlayersStatName");

		public static string StolenFromOtherPlayersStatName => Get("StolenFromOtherPlayersStatName");

		public static string StolenResourcesStat => Get("StolenResourcesStat");

		public static string StoneGenerator => Get("StoneGenerator");

		public static string StoneGenerator_description => Get("StoneGenerator_description");

		public static string StoneGolem => Get("StoneGolem");

		public static string StoneGolem_Desert => Get("StoneGolem_Desert");

		public static string StoneGolem_Forest => Get("StoneGolem_Forest");

		public static string StoneGolem_description => Get("StoneGolem_description");

		public static string StoneProductionByBuildingsPerHourValue_Name => Get("StoneProductionByBuildingsPerHourValue_Name");

		public static string StoneProductionSpeedPercent_CategoryDesc => Get("StoneProductionSpeedPercent_CategoryDesc");

		public static string StoneProductionSpeedPercent_Desc => Get("StoneProductionSpeedPercent_Desc");

		public static string StoneProductionSpeedPercent_Name => Get("StoneProductionSpeedPercent_Name");

		public static string StoneSpot => Get("StoneSpot");

		public static string Stone_Name => Get("Stone_Name");

		public static string Stone_Stat => Get("Stone_Stat");

		public static string Stone_amount => Get("Stone_amount");

		public static string StoreHouse2_Desc => Get("StoreHouse2_Desc");

		public static string StoreHouse_Desc => Get("StoreHouse_Desc");

		public static string StoreHouse_Name => Get("StoreHouse_Name");

		public static string StoredReports_Description => Get("StoredReports_Description");

		/// <summary>
		/// Subscription names and the SubInfoTotalValue_ keys are read one by one. No lookup here
		/// takes the resource as a parameter, so picking the total text that matches a resource is
		/// up to the caller.
		/// </summary>
		public static string SubBoosters7dt5_Name => Get("SubBoosters7dt5_Name");

		public static string SubCrystal7dt5_Name => Get("SubCrystal7dt5_Name");

		public static string SubDayCount => Get("SubDayCount");

		public static string SubDiscountForYou => Get("SubDiscountForYou");

		public static string SubFood7dt5_Name => Get("SubFood7dt5_Name");

		public static string SubGold7dt5_Name => Get("SubGold7dt5_Name");

		public static string SubInfoBuyNow => Get("SubInfoBuyNow");

		public static string SubInfoDailyAmount => Get("SubInfoDailyAmount");

		public static string SubInfoTotalValue_Boosters => Get("SubInfoTotalValue_Boosters");

		public static string SubInfoTotalValue_Crystal => Get("SubInfoTotalValue_Crystal");

		public static string SubInfoTotalValue_Food => Get("SubInfoTotalValue_Food");

		public static string SubInfoTotalValue_Gold => Get("SubInfoTotalValue_Gold");

		public static string SubInfoTotalValue_Iron => Get("SubInfoTotalValue_Iron");

		public static string SubInfoTotalValue_Stone => Get("SubInfoTotalValue_Stone");

		public static string SubInfoTotalValue_Wood => Get("SubInfoTotalValue_Wood");

		public static string SubIron7dt5_Name => Get("SubIron7dt5_Name");

		public static string SubPack_Desc1 => Get("SubPack_Desc1");

		public static string SubPack_Desc2 => Get("SubPack_Desc2");

		public static string SubPack_Desc3 => Get("SubPack_Desc3");

		/// <summary>
		/// This is the last property. Like every one above, it makes one Get call per read, and the
		/// caller handles whatever comes back.
		/// </summary>
		public static string SubPromo_Desc => Get("SubPromo_Desc");
	}
}
