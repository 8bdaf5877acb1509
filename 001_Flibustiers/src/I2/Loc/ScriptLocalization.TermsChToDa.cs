/*
 * Exposes a block of localization terms as read-only static string properties, listed in ordinal
 * key order from ChangeAllienceDescriptionTab to DailyQuestHint43. Every property is an
 * expression-bodied getter. It passes a string literal identical to its own name to Get, a static
 * member of this same partial class, and returns Get's result unchanged. No value is stored in
 * this part of the class, so each read makes a fresh call to Get and nothing here needs to be set
 * up first. Callers get compile-time names in place of raw key strings, while the lookup itself,
 * and its result for an unknown key, rests wholly with Get.
 */
namespace I2.Loc;

public static partial class ScriptLocalization
{
	/// <summary>
	/// The string literal, not the property name, is the lookup key. Renaming the property keeps
	/// the same lookup, but editing the literal points it at a different term. The spelling
	/// Allience is passed exactly as written, so changing it would ask Get for another key.
	/// </summary>
	public static string ChangeAllienceDescriptionTab => Get("ChangeAllienceDescriptionTab");

	/// <summary>
	/// There is no backing field behind this getter. Reading ChangeAvatar twice calls Get twice, so
	/// the value reflects whatever Get returns at the moment of each read, not a copy taken
	/// earlier.
	/// </summary>
	public static string ChangeAvatar => Get("ChangeAvatar");

	/// <summary>
	/// ChangeBanner_Hint and ChangeCityName_Hint are independent keys. Nothing in these getters
	/// falls back from one related key to another, or from a _Hint key to its base name.
	/// </summary>
	public static string ChangeBanner_Hint => Get("ChangeBanner_Hint");

	public static string ChangeCityName_Hint => Get("ChangeCityName_Hint");

	/// <summary>
	/// Nothing here replaces a null or empty result with a default. Whatever Get hands back for
	/// this key, including null, is exactly what the caller receives.
	/// </summary>
	public static string ChangeNameAndAvatar => Get("ChangeNameAndAvatar");

	public static string ChangeNamePopUp_Desc => Get("ChangeNamePopUp_Desc");

	/// <summary>
	/// ChangeName_Hint and Change_Hint further down are unrelated lookups. A shared prefix or
	/// suffix gives no grouping, because Get only ever receives the whole literal.
	/// </summary>
	public static string ChangeName_Hint => Get("ChangeName_Hint");

	public static string ChangeRank => Get("ChangeRank");

	public static string ChangeSkin => Get("ChangeSkin");

	public static string ChangeSkinPopup_Desc => Get("ChangeSkinPopup_Desc");

	/// <summary>
	/// ChangeTownName and ChangeCityName_Hint are separate terms, with no aliasing between Town and
	/// City in this code. Each property asks only for its own literal.
	/// </summary>
	public static string ChangeTownName => Get("ChangeTownName");

	public static string ChangeUserPic_Hint => Get("ChangeUserPic_Hint");

	public static string Change_Hint => Get("Change_Hint");

	public static string CharacteristicsID => Get("CharacteristicsID");

	public static string ChatAutotranslate_Title => Get("ChatAutotranslate_Title");

	public static string ChatBanReportKind_Desc => Get("ChatBanReportKind_Desc");

	/// <summary>
	/// The trailing digit belongs to the key itself. ChatBanReportKind_Desc1 is looked up on its
	/// own and is not derived from ChatBanReportKind_Desc.
	/// </summary>
	public static string ChatBanReportKind_Desc1 => Get("ChatBanReportKind_Desc1");

	public static string ChatBanReportKind_Name => Get("ChatBanReportKind_Name");

	/// <summary>
	/// Keys ending in ID, such as ChatID and CharacteristicsID, get no special treatment. They go
	/// to Get like every other literal in this file.
	/// </summary>
	public static string ChatID => Get("ChatID");

	/// <summary>
	/// The long ChatModeration run sits together only because ordinal sorting groups shared
	/// prefixes. Listing order has no effect on lookup, but a new ChatModeration key placed inside
	/// this run keeps the list searchable.
	/// </summary>
	public static string ChatModerationBan_Banner => Get("ChatModerationBan_Banner");

	public static string ChatModerationBan_Title => Get("ChatModerationBan_Title");

	public static string ChatModerationButtonBan_Desc => Get("ChatModerationButtonBan_Desc");

	public static string ChatModerationButtonWarning_Desc => Get("ChatModerationButtonWarning_Desc");

	public static string ChatModerationButton_Ban => Get("ChatModerationButton_Ban");

	public static string ChatModerationButton_LegalActions => Get("ChatModerationButton_LegalActions");

	public static string ChatModerationButton_Report => Get("ChatModerationButton_Report");

	public static string ChatModerationButton_Warning => Get("ChatModerationButton_Warning");

	public static string ChatModerationHubButton_Confirm => Get("ChatModerationHubButton_Confirm");

	public static string ChatModerationHubButton_Discard => Get("ChatModerationHubButton_Discard");

	public static string ChatModerationHubButton_GetReport => Get("ChatModerationHubButton_GetReport");

	public static string ChatModerationHubCriminalRating => Get("ChatModerationHubCriminalRating");

	public static string ChatModerationHubDetails_Solution => Get("ChatModerationHubDetails_Solution");

	public static string ChatModerationHubDetails_Title => Get("ChatModerationHubDetails_Title");

	public static string ChatModerationHubReported => Get("ChatModerationHubReported");

	public static string ChatModerationHub_Motivation => Get("ChatModerationHub_Motivation");

	public static string ChatModerationHub_Title => Get("ChatModerationHub_Title");

	public static string ChatModerationLegalActions_Title => Get("ChatModerationLegalActions_Title");

	public static string ChatModerationMessageRemoved => Get("ChatModerationMessageRemoved");

	public static string ChatModerationReportButton_Desc => Get("ChatModerationReportButton_Desc");

	public static string ChatModerationReportDetail_Desc => Get("ChatModerationReportDetail_Desc");

	public static string ChatModerationReportMessageText => Get("ChatModerationReportMessageText");

	public static string ChatModerationReport_CustomField => Get("ChatModerationReport_CustomField");

	public static string ChatModerationSystemReport_Title => Get("ChatModerationSystemReport_Title");

	public static string ChatModerationTitle_Rules => Get("ChatModerationTitle_Rules");

	public static string ChatModerationUserBannedNotif => Get("ChatModerationUserBannedNotif");

	public static string ChatModerationWarning_Banner => Get("ChatModerationWarning_Banner");

	public static string ChatModerationWarning_Title => Get("ChatModerationWarning_Title");

	/// <summary>
	/// ChatModeration_RulesBottom follows ChatModerationWarning_Title because ordinal comparison
	/// sets '_' (95) after 'W' (87). Underscore-separated keys therefore land after every
	/// capitalized continuation of the same prefix.
	/// </summary>
	public static string ChatModeration_RulesBottom => Get("ChatModeration_RulesBottom");

	public static string ChatModeration_RulesHeader => Get("ChatModeration_RulesHeader");

	public static string ChatModeration_RulesText => Get("ChatModeration_RulesText");

	public static string ChatRulesAcceptButton => Get("ChatRulesAcceptButton");

	public static string ChatRulesDeclineButton => Get("ChatRulesDeclineButton");

	public static string ChatUsersActions_Title => Get("ChatUsersActions_Title");

	public static string ChatUsersButtonMute_Desc => Get("ChatUsersButtonMute_Desc");

	public static string ChatUsersButtonReport_Desc => Get("ChatUsersButtonReport_Desc");

	public static string ChatUsersButton_Actions => Get("ChatUsersButton_Actions");

	public static string ChatUsersButton_Mute => Get("ChatUsersButton_Mute");

	public static string ChatUsersButton_Report => Get("ChatUsersButton_Report");

	public static string ChatUsersNoReports_Hint => Get("ChatUsersNoReports_Hint");

	public static string ChatUsersReportMessageCount => Get("ChatUsersReportMessageCount");

	public static string ChatUsersReport_CustomField => Get("ChatUsersReport_CustomField");

	public static string ChatUsersReport_Desc => Get("ChatUsersReport_Desc");

	public static string ChatUsersReport_Title => Get("ChatUsersReport_Title");

	public static string ChatUsersReportsCount_Hint => Get("ChatUsersReportsCount_Hint");

	public static string ChatUsersReportsTotal => Get("ChatUsersReportsTotal");

	/// <summary>
	/// Chat_ClanTab comes after ChatUsersReportsTotal for the same reason: at the fifth character
	/// 'U' (85) sorts before '_' (95).
	/// </summary>
	public static string Chat_ClanTab => Get("Chat_ClanTab");

	public static string Chat_CommonTab => Get("Chat_CommonTab");

	public static string Chat_NotInClan => Get("Chat_NotInClan");

	public static string Chat_PrivateTab => Get("Chat_PrivateTab");

	public static string Chat_Tab => Get("Chat_Tab");

	/// <summary>
	/// Chat_Today and Chat_Yesterday only return their terms. No date comparison or choice between
	/// them happens in these getters.
	/// </summary>
	public static string Chat_Today => Get("Chat_Today");

	public static string Chat_Yesterday => Get("Chat_Yesterday");

	public static string ChiefReport_UserExpelled_Desc => Get("ChiefReport_UserExpelled_Desc");

	public static string ChiefReport_UserExpelled_Name => Get("ChiefReport_UserExpelled_Name");

	public static string ChiefReport_UserJoined_Desc => Get("ChiefReport_UserJoined_Desc");

	public static string ChiefReport_UserJoined_Name => Get("ChiefReport_UserJoined_Name");

	public static string ChiefReport_UserLeft_Desc => Get("ChiefReport_UserLeft_Desc");

	public static string ChiefReport_UserLeft_Name => Get("ChiefReport_UserLeft_Name");

	/// <summary>
	/// Chief_Name and Chief_NameSingle are distinct keys. Nothing here picks between them by count;
	/// a caller chooses which property to read.
	/// </summary>
	public static string Chief_Name => Get("Chief_Name");

	public static string Chief_NameSingle => Get("Chief_NameSingle");

	public static string ChooseLanguage_Hint => Get("ChooseLanguage_Hint");

	public static string ChooseLocationLevel => Get("ChooseLocationLevel");

	public static string ChooseMaterialType => Get("ChooseMaterialType");

	public static string ChooseMaterialType_Desc => Get("ChooseMaterialType_Desc");

	public static string ChooseTownLevel => Get("ChooseTownLevel");

	/// <summary>
	/// Citadel2_Desc sorts before Citadel_Desc because '2' (50) is below '_' (95) at the first
	/// differing character.
	/// </summary>
	public static string Citadel2_Desc => Get("Citadel2_Desc");

	public static string Citadel_Desc => Get("Citadel_Desc");

	public static string Citadel_Name => Get("Citadel_Name");

	public static string CityDefence_Desc => Get("CityDefence_Desc");

	public static string CityDefence_Title => Get("CityDefence_Title");

	public static string CityName_Hint => Get("CityName_Hint");

	/// <summary>
	/// CityName_Hint1 and CityName_Hint are two separate terms. The suffix digit is part of the
	/// literal, with no numbering logic behind it.
	/// </summary>
	public static string CityName_Hint1 => Get("CityName_Hint1");

	public static string Claim => Get("Claim");

	public static string Claimed_Button => Get("Claimed_Button");

	public static string Clan => Get("Clan");

	public static string ClanExtraQuestsValue_Name => Get("ClanExtraQuestsValue_Name");

	public static string ClanHelpSlotsValue_Name => Get("ClanHelpSlotsValue_Name");

	public static string ClansmanHelpInfo => Get("ClansmanHelpInfo");

	/// <summary>
	/// Close and Closed are prefix-related, but that has no effect here. Each getter passes its
	/// full literal, so one can never resolve to the other.
	/// </summary>
	public static string Close => Get("Close");

	public static string Closed => Get("Closed");

	public static string Combine => Get("Combine");

	public static string CombineMaterials_Hint => Get("CombineMaterials_Hint");

	public static string Combine_Hint => Get("Combine_Hint");

	public static string ComingSoon_Desc => Get("ComingSoon_Desc");

	public static string ComingSoon_Title => Get("ComingSoon_Title");

	/// <summary>
	/// The digits in Comment120Chars are part of the key literal only. This getter checks no text
	/// length and formats nothing.
	/// </summary>
	public static string Comment120Chars => Get("Comment120Chars");

	public static string CompensationPopUp_Desc => Get("CompensationPopUp_Desc");

	public static string CompensationPopUp_Title => Get("CompensationPopUp_Title");

	/// <summary>
	/// ConnectingHint_1 through ConnectingHint_5 are separate properties with no indexer over the
	/// series. Choosing one of them by number is not done anywhere in this part of the class.
	/// </summary>
	public static string ConnectingHint_1 => Get("ConnectingHint_1");

	public static string ConnectingHint_2 => Get("ConnectingHint_2");

	public static string ConnectingHint_3 => Get("ConnectingHint_3");

	public static string ConnectingHint_4 => Get("ConnectingHint_4");

	public static string ConnectingHint_5 => Get("ConnectingHint_5");

	public static string ConnectionProgressHint_1 => Get("ConnectionProgressHint_1");

	/// <summary>
	/// Ordinal order puts ConnectionProgressHint_10 through _15 between _1 and _2. Comparing "_10"
	/// with "_2", the first differing characters are '1' (49) and '2' (50), so listing order is not
	/// numeric order.
	/// </summary>
	public static string ConnectionProgressHint_10 => Get("ConnectionProgressHint_10");

	public static string ConnectionProgressHint_11 => Get("ConnectionProgressHint_11");

	public static string ConnectionProgressHint_12 => Get("ConnectionProgressHint_12");

	public static string ConnectionProgressHint_13 => Get("ConnectionProgressHint_13");

	public static string ConnectionProgressHint_14 => Get("ConnectionProgressHint_14");

	public static string ConnectionProgressHint_15 => Get("ConnectionProgressHint_15");

	/// <summary>
	/// ConnectionProgressHint_2 follows _15 for the reason traced above. Put any further _2x keys
	/// after this one to keep the ordinal sequence.
	/// </summary>
	public static string ConnectionProgressHint_2 => Get("ConnectionProgressHint_2");

	public static string ConnectionProgressHint_3 => Get("ConnectionProgressHint_3");

	public static string ConnectionProgressHint_4 => Get("ConnectionProgressHint_4");

	public static string ConnectionProgressHint_5 => Get("ConnectionProgressHint_5");

	public static string ConnectionProgressHint_6 => Get("ConnectionProgressHint_6");

	public static string ConnectionProgressHint_7 => Get("ConnectionProgressHint_7");

	public static string ConnectionProgressHint_8 => Get("ConnectionProgressHint_8");

	public static string ConnectionProgressHint_9 => Get("ConnectionProgressHint_9");

	/// <summary>
	/// ConstructionTabTitle and Construction_Tab are distinct keys that read alike. 'T' (84)
	/// sorting before '_' (95) is why the unseparated one comes first.
	/// </summary>
	public static string ConstructionTabTitle => Get("ConstructionTabTitle");

	public static string Construction_Tab => Get("Construction_Tab");

	public static string Consumption_Stat => Get("Consumption_Stat");

	public static string ContactsTab => Get("ContactsTab");

	public static string Continue => Get("Continue");

	public static string ContinueActionConfirm => Get("ContinueActionConfirm");

	public static string ConvoyResourcesAlly_Title => Get("ConvoyResourcesAlly_Title");

	public static string ConvoySpeedBonusStat => Get("ConvoySpeedBonusStat");

	public static string ConvoySpeedPercent_Name => Get("ConvoySpeedPercent_Name");

	/// <summary>
	/// The Convoys keys form one contiguous block because "ConvoyS…" sorts before "Convoys…" ('S'
	/// 83 before 's' 115). ConvoyResourcesAlly_Title and the ConvoySpeed keys sit just above it.
	/// </summary>
	public static string ConvoysCountRatioStat => Get("ConvoysCountRatioStat");

	public static string ConvoysFoodSent => Get("ConvoysFoodSent");

	public static string ConvoysHelpReceivedStat => Get("ConvoysHelpReceivedStat");

	public static string ConvoysHelpSentStat => Get("ConvoysHelpSentStat");

	public static string ConvoysIronSent => Get("ConvoysIronSent");

	public static string ConvoysLumberSent => Get("ConvoysLumberSent");

	public static string ConvoysRateStat => Get("ConvoysRateStat");

	/// <summary>
	/// ConvoysReseivedStat and ConvoysResourcesReseivedStat pass the Reseived spelling exactly as
	/// written. Altering either literal asks Get for a different key, even if the property name
	/// stays.
	/// </summary>
	public static string ConvoysReseivedStat => Get("ConvoysReseivedStat");

	public static string ConvoysResourcesRatioStat => Get("ConvoysResourcesRatioStat");

	public static string ConvoysResourcesReseivedStat => Get("ConvoysResourcesReseivedStat");

	public static string ConvoysResourcesSentStat => Get("ConvoysResourcesSentStat");

	public static string ConvoysSentStat => Get("ConvoysSentStat");

	public static string ConvoysSilverSent => Get("ConvoysSilverSent");

	public static string ConvoysStoneSent => Get("ConvoysStoneSent");

	/// <summary>
	/// CoordinatesWithDots sorts ahead of Coordinates_Hint because 'W' (87) is below '_' (95). The
	/// same rule orders CopyName_Hint before Copy_Name.
	/// </summary>
	public static string CoordinatesWithDots => Get("CoordinatesWithDots");

	public static string Coordinates_Hint => Get("Coordinates_Hint");

	public static string CopyName_Hint => Get("CopyName_Hint");

	public static string Copy_Name => Get("Copy_Name");

	public static string Crab => Get("Crab");

	/// <summary>
	/// After "Crab_", the keys order as Desert, Ice, then description. Ordinal comparison puts
	/// uppercase 'D' (68) and 'I' (73) before lowercase 'd' (100).
	/// </summary>
	public static string Crab_Desert => Get("Crab_Desert");

	public static string Crab_Ice => Get("Crab_Ice");

	public static string Crab_description => Get("Crab_description");

	public static string Craft => Get("Craft");

	public static string CraftBundle_Category => Get("CraftBundle_Category");

	public static string CraftBundle_Title => Get("CraftBundle_Title");

	public static string CraftEquipmentRarityChance => Get("CraftEquipmentRarityChance");

	public static string CraftProgress => Get("CraftProgress");

	public static string CraftQueueIsNotEmpty_Warning => Get("CraftQueueIsNotEmpty_Warning");

	/// <summary>
	/// CraftingSpeedBonusStat comes after CraftQueueIsNotEmpty_Warning since lowercase 'i' (105)
	/// follows uppercase 'Q' (81). Lowercase continuations always trail uppercase ones in this
	/// list.
	/// </summary>
	public static string CraftingSpeedBonusStat => Get("CraftingSpeedBonusStat");

	public static string CraftingSpeedPercent_Name => Get("CraftingSpeedPercent_Name");

	public static string Create => Get("Create");

	public static string CreateClan_Hint => Get("CreateClan_Hint");

	public static string Create_Hint => Get("Create_Hint");

	public static string Critical => Get("Critical");

	public static string CrystalsLack_Desc => Get("CrystalsLack_Desc");

	public static string CrystalsLack_Title => Get("CrystalsLack_Title");

	public static string CurrentData => Get("CurrentData");

	public static string CurrentInfluenceStat => Get("CurrentInfluenceStat");

	public static string CurrentLevel => Get("CurrentLevel");

	/// <summary>
	/// CurrentVIPLevel_Hint and CurrentVipLevel differ by letter case. C# names are case-sensitive,
	/// so both properties coexist, and ordinal order places 'I' (73) before 'i' (105).
	/// </summary>
	public static string CurrentVIPLevel_Hint => Get("CurrentVIPLevel_Hint");

	public static string CurrentVipLevel => Get("CurrentVipLevel");

	public static string CustomPriceText => Get("CustomPriceText");

	public static string CustomPriceTitle => Get("CustomPriceTitle");

	/// <summary>
	/// The CvC keys follow CustomPriceTitle because 'v' (118) sorts after 's' (115). Within the
	/// run, CvCEvent_… entries come after CvCEvent… ones because of the underscore.
	/// </summary>
	public static string CvCCantParticipate_Desc => Get("CvCCantParticipate_Desc");

	public static string CvCComingSoonBanner_Desc => Get("CvCComingSoonBanner_Desc");

	public static string CvCComingSoonPopUp_Desc => Get("CvCComingSoonPopUp_Desc");

	public static string CvCComingSoonPopUp_Title => Get("CvCComingSoonPopUp_Title");

	public static string CvCEnded => Get("CvCEnded");

	public static string CvCEventArmyOutside_PopUp => Get("CvCEventArmyOutside_PopUp");

	public static string CvCEventGoalReportKind_Desc => Get("CvCEventGoalReportKind_Desc");

	public static string CvCEventGoalReportKind_Name => Get("CvCEventGoalReportKind_Name");

	public static string CvCEventNoTeleportCard_PopUp => Get("CvCEventNoTeleportCard_PopUp");

	public static string CvCEventReward_Text => Get("CvCEventReward_Text");

	public static string CvCEventReward_Title => Get("CvCEventReward_Title");

	public static string CvCEventStep1 => Get("CvCEventStep1");

	public static string CvCEventStep2 => Get("CvCEventStep2");

	public static string CvCEventStep3 => Get("CvCEventStep3");

	public static string CvCEventTeleportComeback_PopUp => Get("CvCEventTeleportComeback_PopUp");

	public static string CvCEventTeleportConfirm_PopUp => Get("CvCEventTeleportConfirm_PopUp");

	/// <summary>
	/// The literal spells Cvc in lowercase, unlike the CvC in neighbouring keys. It is passed
	/// exactly as written, so its casing must match the term it names.
	/// </summary>
	public static string CvCEvent_BuildingCvcPoints => Get("CvCEvent_BuildingCvcPoints");

	public static string CvCEvent_Desc1 => Get("CvCEvent_Desc1");

	public static string CvCEvent_Desc2 => Get("CvCEvent_Desc2");

	public static string CvCEvent_Desc3 => Get("CvCEvent_Desc3");

	/// <summary>
	/// The Foreign… and Local… point keys come in parallel sets. Each property returns only its own
	/// term; nothing here pairs, sums or chooses between them.
	/// </summary>
	public static string CvCEvent_EnclavePoints => Get("CvCEvent_EnclavePoints");

	public static string CvCEvent_ForeignGatheringCvCPoints => Get("CvCEvent_ForeignGatheringCvCPoints");

	public static string CvCEvent_ForeignKillCvCPoints => Get("CvCEvent_ForeignKillCvCPoints");

	public static string CvCEvent_ForeignMonsterCvCPoints => Get("CvCEvent_ForeignMonsterCvCPoints");

	public static string CvCEvent_ForeignPlunderCvCPoints => Get("CvCEvent_ForeignPlunderCvCPoints");

	public static string CvCEvent_HealingCvCPoints => Get("CvCEvent_HealingCvCPoints");

	public static string CvCEvent_InfoTab => Get("CvCEvent_InfoTab");

	public static string CvCEvent_League => Get("CvCEvent_League");

	public static string CvCEvent_LocalGatheringCvCPoints => Get("CvCEvent_LocalGatheringCvCPoints");

	public static string CvCEvent_LocalKillCvCPoints => Get("CvCEvent_LocalKillCvCPoints");

	public static string CvCEvent_LocalMonsterCvCPoints => Get("CvCEvent_LocalMonsterCvCPoints");

	public static string CvCEvent_LocalPlunderCvCPoints => Get("CvCEvent_LocalPlunderCvCPoints");

	public static string CvCEvent_MembersTab => Get("CvCEvent_MembersTab");

	public static string CvCEvent_ProductionCvCPoints => Get("CvCEvent_ProductionCvCPoints");

	public static string CvCEvent_RankTab => Get("CvCEvent_RankTab");

	public static string CvCEvent_ResearchCvCPoints => Get("CvCEvent_ResearchCvCPoints");

	public static string CvCEvent_ResurrectionCvCPoints => Get("CvCEvent_ResurrectionCvCPoints");

	/// <summary>
	/// The three StageTimer keys (Active, Finish, Upcoming) are plain terms. Choosing among them by
	/// stage state is not done in these getters.
	/// </summary>
	public static string CvCEvent_StageTimerActive => Get("CvCEvent_StageTimerActive");

	public static string CvCEvent_StageTimerFinish => Get("CvCEvent_StageTimerFinish");

	public static string CvCEvent_StageTimerUpcoming => Get("CvCEvent_StageTimerUpcoming");

	public static string CvCEvent_Title => Get("CvCEvent_Title");

	public static string CvCEvent_TournamentTab => Get("CvCEvent_TournamentTab");

	public static string CvCEvent_UnitCvCPoints => Get("CvCEvent_UnitCvCPoints");

	/// <summary>
	/// CvCIslandTeleported_Popup sorts before CvCItemsShort_Desc because "Is" precedes "It" ('s'
	/// 115 before 't' 116).
	/// </summary>
	public static string CvCIslandTeleported_Popup => Get("CvCIslandTeleported_Popup");

	public static string CvCItemsShort_Desc => Get("CvCItemsShort_Desc");

	public static string CvCItemsStageActiveGuest_Desc => Get("CvCItemsStageActiveGuest_Desc");

	public static string CvCItemsStageActiveHome_Desc => Get("CvCItemsStageActiveHome_Desc");

	public static string CvCItemsStageActiveNoItems_Desc => Get("CvCItemsStageActiveNoItems_Desc");

	public static string CvCItemsStageNotActive_Desc => Get("CvCItemsStageNotActive_Desc");

	public static string CvCKingdomReturnCard_Desc => Get("CvCKingdomReturnCard_Desc");

	public static string CvCKingdomReturnCard_Name => Get("CvCKingdomReturnCard_Name");

	public static string CvCKingdomTeleportCard_Desc => Get("CvCKingdomTeleportCard_Desc");

	public static string CvCKingdomTeleportCard_Name => Get("CvCKingdomTeleportCard_Name");

	public static string CvCPlayerExitAttemptForbidden => Get("CvCPlayerExitAttemptForbidden");

	public static string CvCReportStageDefeat_Desc => Get("CvCReportStageDefeat_Desc");

	public static string CvCReportStageDefeat_Title => Get("CvCReportStageDefeat_Title");

	public static string CvCReportStageVictory_Desc => Get("CvCReportStageVictory_Desc");

	public static string CvCReportStageVictory_Title => Get("CvCReportStageVictory_Title");

	public static string CvCStageFinished_Desc => Get("CvCStageFinished_Desc");

	/// <summary>
	/// CvCStageFinished_Desc and CvCStageFinished_Popup are independent lookups. Neither getter
	/// consults the other or shares any cached text.
	/// </summary>
	public static string CvCStageFinished_Popup => Get("CvCStageFinished_Popup");

	public static string CvCTeleportation_Title => Get("CvCTeleportation_Title");

	public static string CvCTournamentReportKind_Desc => Get("CvCTournamentReportKind_Desc");

	public static string CvCTournamentReportKind_Name => Get("CvCTournamentReportKind_Name");

	/// <summary>
	/// DQ_NotInClan is a different key from Chat_NotInClan despite the shared ending. It comes
	/// before DQuests_… because '_' (95) is below 'u' (117).
	/// </summary>
	public static string DQ_NotInClan => Get("DQ_NotInClan");

	public static string DQ_NotVipStatus => Get("DQ_NotVipStatus");

	public static string DQuests_Alliance_Tab => Get("DQuests_Alliance_Tab");

	public static string DQuests_Personal_Tab => Get("DQuests_Personal_Tab");

	public static string DQuests_Premium_Tab => Get("DQuests_Premium_Tab");

	/// <summary>
	/// DailyBonusPopUp_Desc follows the DQuests keys since uppercase 'Q' (81) sorts before
	/// lowercase 'a' (97) at the third character.
	/// </summary>
	public static string DailyBonusPopUp_Desc => Get("DailyBonusPopUp_Desc");

	public static string DailyBonusPopUp_Header => Get("DailyBonusPopUp_Header");

	public static string DailyBonusRewardTitle => Get("DailyBonusRewardTitle");

	/// <summary>
	/// DailyQuestHint1 is a prefix of DailyQuestHint10, so the shorter key sorts first. Ordinal
	/// order then lists 10 to 19 before 2, and the numbers read 1, 10…19, 2, 20…29, and so on.
	/// </summary>
	public static string DailyQuestHint1 => Get("DailyQuestHint1");

	public static string DailyQuestHint10 => Get("DailyQuestHint10");

	public static string DailyQuestHint11 => Get("DailyQuestHint11");

	public static string DailyQuestHint12 => Get("DailyQuestHint12");

	public static string DailyQuestHint13 => Get("DailyQuestHint13");

	public static string DailyQuestHint14 => Get("DailyQuestHint14");

	public static string DailyQuestHint15 => Get("DailyQuestHint15");

	public static string DailyQuestHint16 => Get("DailyQuestHint16");

	public static string DailyQuestHint17 => Get("DailyQuestHint17");

	public static string DailyQuestHint18 => Get("DailyQuestHint18");

	public static string DailyQuestHint19 => Get("DailyQuestHint19");

	/// <summary>
	/// DailyQuestHint2 follows DailyQuestHint19 because '2' (50) outranks '1' (49) at the first
	/// differing character. The trailing '9' never gets compared.
	/// </summary>
	public static string DailyQuestHint2 => Get("DailyQuestHint2");

	public static string DailyQuestHint20 => Get("DailyQuestHint20");

	public static string DailyQuestHint21 => Get("DailyQuestHint21");

	public static string DailyQuestHint22 => Get("DailyQuestHint22");

	public static string DailyQuestHint23 => Get("DailyQuestHint23");

	public static string DailyQuestHint24 => Get("DailyQuestHint24");

	public static string DailyQuestHint25 => Get("DailyQuestHint25");

	public static string DailyQuestHint26 => Get("DailyQuestHint26");

	public static string DailyQuestHint27 => Get("DailyQuestHint27");

	public static string DailyQuestHint28 => Get("DailyQuestHint28");

	public static string DailyQuestHint29 => Get("DailyQuestHint29");

	public static string DailyQuestHint3 => Get("DailyQuestHint3");

	public static string DailyQuestHint30 => Get("DailyQuestHint30");

	public static string DailyQuestHint31 => Get("DailyQuestHint31");

	public static string DailyQuestHint32 => Get("DailyQuestHint32");

	public static string DailyQuestHint33 => Get("DailyQuestHint33");

	public static string DailyQuestHint34 => Get("DailyQuestHint34");

	public static string DailyQuestHint35 => Get("DailyQuestHint35");

	public static string DailyQuestHint36 => Get("DailyQuestHint36");

	public static string DailyQuestHint37 => Get("DailyQuestHint37");

	public static string DailyQuestHint38 => Get("DailyQuestHint38");

	public static string DailyQuestHint39 => Get("DailyQuestHint39");

	public static string DailyQuestHint4 => Get("DailyQuestHint4");

	public static string DailyQuestHint40 => Get("DailyQuestHint40");

	public static string DailyQuestHint41 => Get("DailyQuestHint41");

	public static string DailyQuestHint42 => Get("DailyQuestHint42");

	/// <summary>
	/// A property added to this part of the class keeps the ordinal sequence only if its key sorts
	/// after DailyQuestHint43; DailyQuestHint44 does, since '4' (52) beats '3' (51). Reusing a
	/// property name from any part of this partial class stops compilation. Reusing a literal under
	/// a new name does not, and both properties would then return the same term.
	/// </summary>
	public static string DailyQuestHint43 => Get("DailyQuestHint43");
}
