/*
 * Builds three lookup tables that tie user-interface identifiers to prefab path strings. Windows
 * (WindowId) map to a path plus a list of tab ids, and popups (PopupId) and tabs (TabId) map to a
 * path alone. The constructor fills all three by calling the private Map overloads, which write
 * entries through the dictionary indexer; after that the class only hands the dictionaries out
 * through getters. A window names its tabs only by TabId, so the path for each of those tabs comes
 * from the separate tab table. One Game.IsPCVersion check, made during construction, chooses
 * between two sets of entries for the same ids.
 */
using System;
using System.Collections.Generic;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;

/// <summary>
/// Holds no logic beyond its constructor. Every entry is added while the object is built, so the
/// tables are complete as soon as the constructor returns. Building a second instance repeats all
/// the work and produces separate dictionaries; the PC branch is chosen again from whatever
/// Game.IsPCVersion says at that moment.
/// </summary>
public class UIPrefabsConfig {
    /// <summary>
    /// Keyed by window id. Each value pairs the window's prefab path with the TabId array passed to
    /// Map, in the order the ids were written, so a tab list reads left to right as it appears in
    /// the Map call.
    /// </summary>
    private readonly Dictionary<WindowId, WindowIdMap> _windowsIdMap;
    /// <summary>
    /// Popups carry no tabs, so each value wraps only a path string.
    /// </summary>
    private readonly Dictionary<PopupId, PrefabPathMap> _popupsIdMap;
    /// <summary>
    /// One path per TabId. Several windows list the same TabId, such as GeneralInfoTab, HeroDollTab
    /// or ChatPrivateTab. All of them get the single path stored here, so changing a tab's entry
    /// changes it for every window that lists it.
    /// </summary>
    private readonly Dictionary<TabId, PrefabPathMap> _tabsIdMap;

    /// <summary>
    /// Returns the live dictionary, not a copy. The readonly field stops the reference from being
    /// replaced, but a caller can still add, remove or overwrite entries, and every other holder of
    /// this instance sees that change.
    /// </summary>
    public Dictionary<WindowId, WindowIdMap> WindowsIdMap
    {
        get { return _windowsIdMap; }
    }

    /// <summary>
    /// Same live-dictionary behaviour as WindowsIdMap. Indexing a PopupId that no Map call added
    /// throws KeyNotFoundException, so TryGetValue fits ids that may be absent.
    /// </summary>
    public Dictionary<PopupId, PrefabPathMap> PopupsIdMap {
        get { return _popupsIdMap; }
    }

    /// <summary>
    /// Same live-dictionary behaviour as the other two getters. Some tab ids are added only in one
    /// branch of the platform check, so whether a key is present can depend on Game.IsPCVersion.
    /// </summary>
    public Dictionary<TabId, PrefabPathMap> TabsIdMap {
        get { return _tabsIdMap; }
    }

    /// <summary>
    /// Fills the tables in a fixed order: shared windows, popups and tabs first, then the
    /// platform-specific block last. Because Map assigns through the indexer, a later call with the
    /// same key replaces the earlier value instead of throwing. An entry placed in the platform
    /// block would therefore win over one with the same key above it.
    /// </summary>
    public UIPrefabsConfig() {
        // Initial capacity is the count of declared members of each enum, taken from
        // Enum.GetValues. It only sizes the internal storage up front so that adding up to that
        // many entries does not force a resize. It neither limits nor requires the number of
        // entries; ids never passed to Map simply stay absent.
        _windowsIdMap = new Dictionary<WindowId, WindowIdMap>(Enum.GetValues(typeof (WindowId)).Length);
        _popupsIdMap = new Dictionary<PopupId, PrefabPathMap>(Enum.GetValues(typeof (PopupId)).Length);
        _tabsIdMap = new Dictionary<TabId, PrefabPathMap>(Enum.GetValues(typeof (TabId)).Length);

        //// Windows

        // Main UI
        Map(WindowId.AccountMenu,               "UIPrefabs/Windows/AccountMenu",                    TabId.SocialAccountsTab, TabId.PrivacyTab);
        // A window's tabs are given as TabId values, and each of them needs its own Map(TabId,
        // ...) entry further down for TabsIdMap to hold a path for it. Alliance_MembershipTab and
        // Alliance_MessageWallTab also appear in other windows in this block, so they resolve to
        // the same tab prefab wherever they are listed.
        Map(WindowId.Alliance,                  "UIPrefabs/Windows/Alliance",                       TabId.Alliance_MyAllianceTab, TabId.Alliance_MembershipTab, TabId.Alliance_ManagementTab, TabId.Alliance_ListTab);
        Map(WindowId.AllianceClansmensBattles,  "UIPrefabs/Windows/AllianceClansmensBattles",       TabId.Alliance_ClansmensBattlesTab);
        Map(WindowId.AllianceCreate,            "UIPrefabs/Windows/AllianceCreate",                 TabId.Alliance_CreateTab, TabId.Alliance_ListTab, TabId.Alliance_RequestsTab);
        Map(WindowId.AllianceHelpUpgrade,       "UIPrefabs/Windows/AllianceHelpUpgrade",            TabId.Alliance_HelpUpgradeTab, TabId.Alliance_HelpMeUpgradeTab);
        Map(WindowId.AllianceInfo,              "UIPrefabs/Windows/AllianceInfo",                   TabId.Alliance_InfoTab, TabId.Alliance_StatisticTab, TabId.Alliance_MembershipTab, TabId.Alliance_MessageWallTab);
        Map(WindowId.AllianceInvitations,       "UIPrefabs/Windows/AllianceInvitations",            TabId.Alliance_InvitationTab);
        Map(WindowId.AllianceMembersRanking,    "UIPrefabs/Windows/AllianceMembersRanking",         TabId.Alliance_MembersRankingTab);
        Map(WindowId.AllianceMessageWall,       "UIPrefabs/Windows/AllianceMessageWall",            TabId.Alliance_MessageWallTab);
        Map(WindowId.AllianceStatistics,        "UIPrefabs/Windows/AllianceStatistics",             TabId.Alliance_StatisticTab);
        Map(WindowId.AllianceTransferPower,     "UIPrefabs/Windows/AllianceTransferPower",          TabId.Alliance_TransferPowerTab);
        Map(WindowId.AllianceBannerEditor,      "UIPrefabs/Windows/AllianceBannerEditor",           TabId.Alliance_BannerEditorTab);

        // Barracks, Citadel, Garrison, Hospital, Market, Menagerie and several other building
        // windows start with GeneralInfoTab. They share its single path, mapped under the tabs
        // section.
        Map(WindowId.Barracks,                  "UIPrefabs/Windows/Barracks",                       TabId.GeneralInfoTab, TabId.BarracksTroopsTab, TabId.BarracksTrainingTab);
        Map(WindowId.BankOffers,                "UIPrefabs/Windows/BankOffers",                     TabId.BankOffersTab, TabId.BankCrystalsTab, TabId.BundleDetailTab);
        Map(WindowId.BoostersShopCategories,    "UIPrefabs/Windows/BoostersShopCategories",         TabId.BoostShopCategoriesTab);
        Map(WindowId.BundleDetail,              "UIPrefabs/Windows/BundleDetail",                   TabId.BundleDetailTab);
        Map(WindowId.ChangeNameAndUserPic,      "UIPrefabs/Windows/ChangeNameAndUserPic",           TabId.ChangeNameAndUserPicTab);
        Map(WindowId.Chat,                      "UIPrefabs/Windows/Chat",                           TabId.ChatCommonTab, TabId.ChatLocalizedTab, TabId.ChatClanTab);
        Map(WindowId.ChooseArmy,                "UIPrefabs/Windows/ChooseArmy",                     TabId.ChooseArmyTab);
        Map(WindowId.Citadel,                   "UIPrefabs/Windows/Citadel",                        TabId.GeneralInfoTab, TabId.CitadelProfileTab, TabId.CitadelStaticticsTab);
        Map(WindowId.CitadelStatisticsInfo,     "UIPrefabs/Windows/CitadelStatisticsInfo",          TabId.CitadelStatInfoTab);
        // CombatUnitDismiss reuses the Staff window prefab but lists only StaffTroopsInfoTab,
        // while WindowId.Staff further down lists four tabs for the same path. The two ids
        // therefore differ only in their tab arrays, so editing either path string affects just
        // that id's entry.
        Map(WindowId.CombatUnitDismiss,         "UIPrefabs/Windows/Staff",                          TabId.StaffTroopsInfoTab);
        Map(WindowId.CombatUnitInfo,            "UIPrefabs/Windows/CombatUnitInfo",                 TabId.CombatUnitInfoTab);
        Map(WindowId.CombatUnitSkin,            "UIPrefabs/Windows/CombatUnitSkin",                 TabId.CombatUnitSkinTab);
        Map(WindowId.ConstructionWindow,        "UIPrefabs/Windows/ConstructionWindow",             TabId.ConstructionTab);
        // CraftEquipmentItemTab is not in the shared tab section; it is mapped inside both
        // branches of the platform check, with a different prefab for PC.
        Map(WindowId.CraftEquipmentItem,        "UIPrefabs/Windows/CraftEquipmentItem",             TabId.CraftEquipmentItemTab);
        Map(WindowId.DailyQuests,               "UIPrefabs/Windows/DailyQuests",                    TabId.DailyQuests_PersonalTab, TabId.DailyQuests_AllianceTab, TabId.DailyQuests_PremiumTab);
        Map(WindowId.DebugSettings,             "UIPrefabs/Windows/DebugSettings",                  TabId.DebugSettingsTab);
        Map(WindowId.EquipmentItemInfo,         "UIPrefabs/Windows/EquipmentItemInfo",              TabId.EquipmentItemInfoTab);
        Map(WindowId.EquipmentItems,            "UIPrefabs/Windows/EquipmentItems",                 TabId.EquipmentItemsTab);
        Map(WindowId.EventInfo,                 "UIPrefabs/Windows/EventInfo",                      TabId.EventsInfoTab, TabId.EventsRankingTab);
        Map(WindowId.Events,                    "UIPrefabs/Windows/Events",                         TabId.EventsTab);
        Map(WindowId.Garrison,                  "UIPrefabs/Windows/Garrison",                       TabId.GeneralInfoTab, TabId.GarrisonReinforcementsTab, TabId.GarrisonReadyToJointAttakTab);
        // The GemsCache window uses a Workshop tab. Workshop_CacheTab is mapped in both platform
        // branches, so this window gets the PC variant of that tab on PC and the mobile variant
        // elsewhere, even though the window entry itself is shared.
        Map(WindowId.GemsCache,                 "UIPrefabs/Windows/GemsCache",                       TabId.Workshop_CacheTab);
        Map(WindowId.GeneralInformation,        "UIPrefabs/Windows/GeneralInformation",             TabId.GeneralInfoTab);
        Map(WindowId.HeroBonuses,               "UIPrefabs/Windows/HeroBonuses",                    TabId.HeroBonusesTab);
        Map(WindowId.HeroChangeSkin,            "UIPrefabs/Windows/HeroChangeSkin",                 TabId.HeroChangeSkinTab);
        // HeroHouse lists five tabs, including both skill trees and HeroBonusesTab. HeroSkills and
        // HeroBonuses further down reuse some of the same TabIds on their own, so each of those
        // tabs has one path whichever window it appears in.
        Map(WindowId.HeroHouse,                 "UIPrefabs/Windows/HeroHouse",                      TabId.GeneralInfoTab, TabId.HeroDollTab, TabId.HeroMainSkillsTreeTab, TabId.HeroInvaderSkillsTreeTab, TabId.HeroBonusesTab);
        Map(WindowId.HeroSkills,                "UIPrefabs/Windows/HeroSkills",                     TabId.HeroMainSkillsTreeTab, TabId.HeroInvaderSkillsTreeTab);
        Map(WindowId.HeroSkillsUpgrade,         "UIPrefabs/Windows/HeroSkillsUpgrade",              TabId.HeroSkillUpgradeTab);
        Map(WindowId.Hospital,                  "UIPrefabs/Windows/Hospital",                       TabId.GeneralInfoTab, TabId.HospitalHealingTab, TabId.HospitalResurrectionTab);
        Map(WindowId.ItemsStore,                "UIPrefabs/Windows/ItemsStore",                     TabId.ItemsInventoryTab);
        Map(WindowId.JointAttackInfo,           "UIPrefabs/Windows/JointAttackInfo",                TabId.JointAttackInfoTab);
        Map(WindowId.JointAttackList,           "UIPrefabs/Windows/JointAttackList",                TabId.ShrineOfWarJointAttacksTab);
        // ReportsTab, SystemReportsTab and MailContactsTab are given their paths only inside the
        // platform branches, so this shared window entry resolves to different tab prefabs on PC
        // and mobile.
        Map(WindowId.Mail,                      "UIPrefabs/Windows/Mail",                           TabId.ReportsTab, TabId.SystemReportsTab, TabId.MailContactsTab);
        Map(WindowId.MailContacts,              "UIPrefabs/Windows/MailContacts",                   TabId.MailFavoritesTab, TabId.MailConversationsTab, TabId.MailBlacklistTab);
        Map(WindowId.MarchInfo,                 "UIPrefabs/Windows/MarchInfo",                      TabId.MarchInfoTab);
        Map(WindowId.Markers,                   "UIPrefabs/Windows/Markers",                        TabId.MarkersTab);
        Map(WindowId.Market,                    "UIPrefabs/Windows/Market",                         TabId.GeneralInfoTab, TabId.MarketAidTab);
        Map(WindowId.MarketResourcesHelp,       "UIPrefabs/Windows/MarketResourcesHelp",            TabId.MarketResourcesHelpTab);
        Map(WindowId.Menagerie,                 "UIPrefabs/Windows/Menagerie",                      TabId.GeneralInfoTab, TabId.MenagerieTroopsTab, TabId.MenagerieTrainingTab);
        Map(WindowId.MenuUIController,          "UIPrefabs/Windows/MenuUIController",               TabId.MenuTab);
        Map(WindowId.News,                      "UIPrefabs/Windows/News",                           TabId.NewsTab);
        Map(WindowId.PersonalReportInfo,        "UIPrefabs/Windows/PersonalReportInfo",             TabId.PersonalReportInfoTab);
        // PlayerInfo combines its own tab with HeroDollTab from the hero house and ChatPrivateTab
        // from PrivateChat. A window's tab list can mix tabs from unrelated sections.
        Map(WindowId.PlayerInfo,                "UIPrefabs/Windows/PlayerInfo",                     TabId.PlayerInfoTab, TabId.HeroDollTab, TabId.ChatPrivateTab);
        Map(WindowId.PrivateChat,               "UIPrefabs/Windows/PrivateChat",                    TabId.ChatPrivateTab);
        Map(WindowId.PurchaseShopItems,         "UIPrefabs/Windows/PurchaseShopItems",              TabId.PurchaseShopItemsTab);
        Map(WindowId.QuestInfo,                 "UIPrefabs/Windows/QuestInfo",                      TabId.QuestInfoTab);
        Map(WindowId.Quests,                    "UIPrefabs/Windows/Quests",                         TabId.CampaignActTab, TabId.QuestsTab, TabId.QuestsUnionTab);
        Map(WindowId.Ranking,                   "UIPrefabs/Windows/Ranking",                        TabId.RankingKingdomUsersTab, TabId.RankingAllKingdomsUsersTab);
        Map(WindowId.ReinforcementDetail,       "UIPrefabs/Windows/ReinforcementDetail",            TabId.ReinforcementDetailTab);
        Map(WindowId.ResearchCards,             "UIPrefabs/Windows/ResearchCards",                  TabId.ResearchTreeTab);
        Map(WindowId.Settings,                  "UIPrefabs/Windows/Settings",                       TabId.SettingsTab);
        Map(WindowId.PushSettings,              "UIPrefabs/Windows/PushSettings",                   TabId.PushSettingsTab);
        Map(WindowId.ShrineOfWar,               "UIPrefabs/Windows/ShrineOfWar",                    TabId.GeneralInfoTab, TabId.ShrineOfWarJointAttacksTab);
        // Shares the "UIPrefabs/Windows/Staff" path with CombatUnitDismiss above; the two entries
        // are told apart by key and by tab array.
        Map(WindowId.Staff,                     "UIPrefabs/Windows/Staff",                          TabId.GeneralInfoTab, TabId.StaffTroopsInfoTab, TabId.StaffMarchesTab, TabId.StaffGarrisonTab);
        Map(WindowId.SystemReportInfo,          "UIPrefabs/Windows/SystemReportInfo",               TabId.SystemReportInfoTab);
        Map(WindowId.VipStatusBonuses,          "UIPrefabs/Windows/VipStatusBonuses",               TabId.VipStatusBonusesTab);
        Map(WindowId.VipStatusInfo,             "UIPrefabs/Windows/VipStatusInfo",                  TabId.VipStatusTab);
        Map(WindowId.Watchtower,                "UIPrefabs/Windows/Watchtower",                     TabId.GeneralInfoTab, TabId.WatchtowerNavigatorTab);
        Map(WindowId.IncomingAttacks,           "UIPrefabs/Windows/IncomingAttackList",             TabId.IncomingAttackListTab);
        Map(WindowId.DailyBonus,                "UIPrefabs/Windows/DailyBonusWindow",               TabId.DailyBonusTab);

        // Top
        Map(WindowId.LevelUp,                   "UIPrefabs/TopWindows/LevelUpWindow");
        // With no tab arguments, the params array passed to Map is empty rather than null, so
        // windows in this group are stored with a zero-length tab list.
        Map(WindowId.VipLevelUp,                "UIPrefabs/TopWindows/VipLevelUpWindow");
        // Placed under the Top heading, but unlike the entries around it this one points into the
        // Windows folder and carries tabs.
        Map(WindowId.AllianceHallList,          "UIPrefabs/Windows/AllianceHallListWindow",         TabId.AllianceHallListTab);
        Map(WindowId.AllianceHallInfo,          "UIPrefabs/Windows/AllianceHallInfoWindow",         TabId.AllianceHallInfoTab, TabId.AllianceHallResourcesTab, TabId.AllianceHallReinforcementTab);
        Map(WindowId.AllianceHallResourcesAid,  "UIPrefabs/Windows/AllianceHallResourcesAid",       TabId.AllianceHallResourcesAidTab);
        Map(WindowId.AllianceHallResourcesHelp, "UIPrefabs/Windows/AllianceHallResourcesHelp",      TabId.AllianceHallResourcesHelpTab);
        
        Map(WindowId.BoostsShopWindow,          "UIPrefabs/Windows/BoostsShop",                     TabId.BoostsShopTab);

        Map(WindowId.Campaign,                  "UIPrefabs/Windows/Campaign",                       TabId.CampaignActTab);
        // CampaignActClaim has no tabs, while Campaign above lists CampaignActTab, which Quests
        // also lists alongside its other tabs.
        Map(WindowId.CampaignActClaim,          "UIPrefabs/TopWindows/CampaignActClaimWindow");

        // Also has no tabs. This id is separate from WindowId.KingdomsList further down, which
        // uses a different prefab and KingdomsListTab.
        Map(WindowId.KingdomMigrationList,      "UIPrefabs/TopWindows/KingdomsListWindow");

        // Troops
        Map(WindowId.Troops,                    "UIPrefabs/Windows/Troops",                         TabId.BarracksUnionTab, TabId.MenagerieUnionTab, TabId.HospitalUnionTab, TabId.StaffUnionTab);

        // mini map
        Map(WindowId.MiniMap,                   "UIPrefabs/Windows/MiniMapWindow",                  TabId.MiniMapTab);

        // Entries from here to the end of the window section follow no grouping heading; their
        // tabs are mapped near the end of the shared tab section.
        Map(WindowId.ChatModeration,            "UIPrefabs/Windows/ChatModeration",                 TabId.ChatModerationTab);
        Map(WindowId.Information,               "UIPrefabs/Windows/Information",                    TabId.InformationTab);
        Map(WindowId.KingdomsList,              "UIPrefabs/Windows/KingdomsList",                   TabId.KingdomsListTab);
        // The tab ids here have no Tab suffix (AllianceShop, AllianceShopHistory, AllianceStore).
        // TabId.AllianceStore is a different enum from WindowId.AllianceStore, so the shared name
        // does not collide.
        Map(WindowId.AllianceStore,             "UIPrefabs/Windows/AllianceStore",                  TabId.AllianceShop, TabId.AllianceShopHistory, TabId.AllianceStore);
        // Reuses the News window prefab with ArchiveNewsTab instead of NewsTab, so the same prefab
        // is registered under two window ids with different tabs.
        Map(WindowId.ArchiveNews,               "UIPrefabs/Windows/News",                           TabId.ArchiveNewsTab);
        // The tab ids do not match their prefab names: SecondBuilderTab maps to BuilderQueueTab
        // and SecondResearcherTab to ResearcherQueueTab in the tab section.
        Map(WindowId.TaskQueue,                 "UIPrefabs/Windows/TaskQueue",                      TabId.SecondBuilderTab, TabId.SecondResearcherTab);
        Map(WindowId.KingdomInfo,               "UIPrefabs/Windows/KingdomInfo",                    TabId.KingdomInfoTab);
        Map(WindowId.ClanWarsInfo,              "UIPrefabs/Windows/ClanWarsInfo",                   TabId.ClanWars_CompetitionTab, TabId.ClanWars_RankingListTab, TabId.ClanWars_TournamentTab);
        // TabId.Referral and WindowId.Referral are members of different enums and live in
        // different dictionaries, so the same name causes no clash.
        Map(WindowId.Referral,                  "UIPrefabs/Windows/Referral",                       TabId.Referral);
        Map(WindowId.TriggeredOffers,           "UIPrefabs/Windows/TriggeredOffers",                TabId.BankTriggeredOffersTab);

        //// Popups

        Map(PopupId.ExitGamePopup,                      "UIPrefabs/Popups/ExitGamePopup");
        // Popup paths need not spell the id exactly: this one ends in "BuyCardPopUp" while the id
        // uses "Popup". The string is stored as written, so its case must match the asset it
        // names.
        Map(PopupId.BuyCardPopup,                       "UIPrefabs/Popups/BuyCardPopUp");
        Map(PopupId.MoveCityRestrictionsPopUp,          "UIPrefabs/Popups/MoveCityRestrictionsPopUp");
        Map(PopupId.YesNoDialogPopUp,                   "UIPrefabs/Popups/YesNoDialogPopUp");
        Map(PopupId.OkDialogPopUp,                      "UIPrefabs/Popups/OkDialogPopUp");
        Map(PopupId.KingdomMoveByCoordinatesPopUp,      "UIPrefabs/Popups/KingdomMoveByCoordinatesPopUp");
        Map(PopupId.RemainEnergyPopUp,                  "UIPrefabs/Popups/RemainEnergyPopUp");
        Map(PopupId.MonsterInfoPopUp,                   "UIPrefabs/Popups/MonsterInfoPopUp");
        Map(PopupId.EmptyCellPopUp,                     "UIPrefabs/Popups/EmptyCellPopUp");
        Map(PopupId.MineCellPopUp,                      "UIPrefabs/Popups/MineCellPopUp");
        Map(PopupId.UserCityPopUp,                      "UIPrefabs/Popups/UserCityPopUp");
        // Another case where the path's casing ("GhostCityPopup") differs from the id's
        // ("GhostCityPopUp").
        Map(PopupId.GhostCityPopUp,                     "UIPrefabs/Popups/GhostCityPopup");
        Map(PopupId.MonsterPopUp,                       "UIPrefabs/Popups/MonsterPopUp");
        Map(PopupId.KillWoundedPopUp,                   "UIPrefabs/Popups/KillWoundedPopUp");
        Map(PopupId.MonsterCampPopUp,                   "UIPrefabs/Popups/MonsterCampPopUp");
        Map(PopupId.MaintenanceChestPopUp,              "UIPrefabs/Popups/MaintenanceChestPopUp");
        Map(PopupId.EventInfoPopup,                     "UIPrefabs/Popups/EventInfoPopup");
        Map(PopupId.MarkerInfoPopUp,                    "UIPrefabs/Popups/MarkerInfoPopUp");
        Map(PopupId.GemInfoPopUp,                       "UIPrefabs/Popups/GemInfoPopUp");
        Map(PopupId.NotEnoughGemsPopup,                 "UIPrefabs/Popups/NotEnoughGemsPopup");
        Map(PopupId.NotEnoughMaterialsPopup,            "UIPrefabs/Popups/NotEnoughMaterialsPopup");
        Map(PopupId.ToggleListSelectorPopup,            "UIPrefabs/Popups/ToggleListSelectorPopup");
        Map(PopupId.UnitsProcessInfoPopUp,              "UIPrefabs/Popups/UnitsProcessInfoPopUp");
        Map(PopupId.AllianceWriteWallMessagePopup,      "UIPrefabs/Popups/AllianceWriteWallMessagePopup");
        Map(PopupId.AllianceChangeNamePopup,            "UIPrefabs/Popups/AllianceChangeNamePopup");
        Map(PopupId.AllianceConfirmRejectRequestPopup,  "UIPrefabs/Popups/AllianceConfirmRejectRequestPopup");
        // The id is AllianceChangeMemberRankPopup, but the prefab name carries an extra "Hall", so
        // the id is not a reliable way to guess the file.
        Map(PopupId.AllianceChangeMemberRankPopup,      "UIPrefabs/Popups/AllianceHallChangeMemberRankPopup");
        Map(PopupId.AllianceAdmissionPopup,             "UIPrefabs/Popups/AllianceAdmissionPopup");
        Map(PopupId.AllianceChangeDescriptionPopup,     "UIPrefabs/Popups/AllianceChangeDescriptionPopup");
        Map(PopupId.AllianceExpelMemberPopup,           "UIPrefabs/Popups/AllianceExpelMemberPopup");
        Map(PopupId.UserMenuPopup,                      "UIPrefabs/Popups/UserMenuPopup");
        Map(PopupId.BlacklistUserMenuPopup,             "UIPrefabs/Popups/BlacklistUserMenuPopup");
        Map(PopupId.BanUserPopup,                       "UIPrefabs/Popups/BanUserPopup");
        Map(PopupId.UserChangeNamePopup,                "UIPrefabs/Popups/UserChangeNamePopup");
        Map(PopupId.HeroChangeNamePopup,                "UIPrefabs/Popups/HeroChangeNamePopup");
        Map(PopupId.UserChangeAvatarPopup,              "UIPrefabs/Popups/UserChangeAvatarPopup");
        Map(PopupId.CityChangeNamePopUp,                "UIPrefabs/Popups/CityChangeNamePopUp");
        Map(PopupId.AllianceTransferPowerPopup,         "UIPrefabs/Popups/AllianceTransferPowerPopup");
        Map(PopupId.ResearchInProcessPopup,             "UIPrefabs/Popups/ResearchInProcessPopup");
        Map(PopupId.UpgradingInProcessPopup,            "UIPrefabs/Popups/UpgradingInProcessPopup");
        Map(PopupId.GoToCoordinatesConfirmPopup,        "UIPrefabs/Popups/GoToCoordinatesConfirmPopup");
        Map(PopupId.SocialLinkConflictPopup,            "UIPrefabs/Popups/SocialLinkConflictPopup");
        Map(PopupId.OnslaughtBeginPopup,                "UIPrefabs/Popups/OnslaughtBeginPopup");
        Map(PopupId.CantOnslaughtPopup,                 "UIPrefabs/Popups/CantOnslaughtPopup");
        Map(PopupId.ApplyBoosterConfirmPopup,           "UIPrefabs/Popups/ApplyBoosterConfirmPopup");
        Map(PopupId.RecallMarchPopup,                   "UIPrefabs/Popups/RecallMarchPopup");
        Map(PopupId.DestroyBuildingPopup,               "UIPrefabs/Popups/DestroyBuildingPopup");
        Map(PopupId.HelpPopup,                          "UIPrefabs/Popups/HelpPopup");
        Map(PopupId.GemExtractPopup,                    "UIPrefabs/Popups/GemExtractPopup");
        Map(PopupId.AllianceHallPopUp,                  "UIPrefabs/Popups/AllianceHallPopUp");
        // The prefab name here, AllianceWriteMessageToMembersPopup, is longer than the id
        // AllianceMessageToMembers.
        Map(PopupId.AllianceMessageToMembers,           "UIPrefabs/Popups/AllianceWriteMessageToMembersPopup");
        Map(PopupId.NpcOrcsPopup,                       "UIPrefabs/Popups/NpcOrcsPopup");
        Map(PopupId.NpcVillagePopup,                    "UIPrefabs/Popups/NpcVillagePopup");
        Map(PopupId.NpcCitadelPopup,                    "UIPrefabs/Popups/NpcCitadelPopup");
        Map(PopupId.RuinsPopUp,                         "UIPrefabs/Popups/RuinsPopUp");
        Map(PopupId.FreeShieldPopup,                    "UIPrefabs/Popups/FreeShieldPopup");
        // The id Survey lacks a Popup suffix; the path still points into the Popups folder.
        Map(PopupId.Survey,                             "UIPrefabs/Popups/SurveyPopUp");
        Map(PopupId.NotEnoughGoldPopup,                 "UIPrefabs/Popups/NotEnoughGoldPopup");
        Map(PopupId.ChatActionsPopup,                   "UIPrefabs/Popups/ChatActionsPopup");
        Map(PopupId.ChatBanPopup,                       "UIPrefabs/Popups/ChatBanPopup");
        Map(PopupId.ChatUserReportPopup,                "UIPrefabs/Popups/ChatUserReportPopup");
        Map(PopupId.ChatUserReportDetailPopup,          "UIPrefabs/Popups/ChatUserReportDetailPopup");
        Map(PopupId.ChatRulesPopup,                     "UIPrefabs/Popups/ChatRulesPopup");
        Map(PopupId.ServerMaintenancePopup,             "UIPrefabs/Popups/ServerMaintenancePopup");
        Map(PopupId.CustomPrizePopup,                   "UIPrefabs/Popups/CustomPrizePopup");
        Map(PopupId.KingdomInfoPopup,                   "UIPrefabs/Popups/KingdomInfoPopup");
        Map(PopupId.AllianceShopItemPopup,              "UIPrefabs/Popups/AllianceShopItemPopup");
        Map(PopupId.CompensationPopup,                  "UIPrefabs/Popups/CompensationPopup");
        Map(PopupId.BankRewardPopup,                    "UIPrefabs/Popups/BankRewardPopup");
        Map(PopupId.BankOfferDetailPopup,               "UIPrefabs/Popups/BankOfferDetailPopup");
        Map(PopupId.ApplyMultipleItemPopup,             "UIPrefabs/Popups/ApplyMultipleItemPopup");
        Map(PopupId.WatchtowerFilterSettingsPopup,      "UIPrefabs/Popups/WatchtowerFilterSettingsPopup");
        Map(PopupId.ClanWarsUpcomingPopup,              "UIPrefabs/Popups/ClanWarsUpcomingPopup");
        Map(PopupId.ClanWarsCantParticipatePopup,       "UIPrefabs/Popups/ClanWarsCantParticipatePopup");
        Map(PopupId.ClanWarsTeleportPopup,              "UIPrefabs/Popups/ClanWarsTeleportPopup");
        // This is the last shared popup. No popup is added inside the platform check, so
        // PopupsIdMap has the same entries on every platform.
        Map(PopupId.ReferralRewardPopup,                "UIPrefabs/Popups/ReferralRewardPopup");

        //// Tabs

        // Account
        Map(TabId.SocialAccountsTab,                    "UIPrefabs/Tabs/Account/SocialAccountsTab");
        // Tab paths are grouped into subfolders under UIPrefabs/Tabs by feature. A few entries,
        // such as GeneralInfoTab and InformationTab, sit directly in the Tabs folder.
        Map(TabId.PrivacyTab,                           "UIPrefabs/Tabs/Account/PrivacyTab");

        // Clan
        Map(TabId.Alliance_ClansmensBattlesTab,         "UIPrefabs/Tabs/Alliance/Alliance_ClansmensBattlesTab");
        // Every TabId listed by the Alliance windows above has an entry in this group, in
        // alphabetical rather than window order.
        Map(TabId.Alliance_CreateTab,                   "UIPrefabs/Tabs/Alliance/Alliance_CreateTab");
        Map(TabId.Alliance_HelpMeUpgradeTab,            "UIPrefabs/Tabs/Alliance/Alliance_HelpMeUpgradeTab");
        Map(TabId.Alliance_HelpUpgradeTab,              "UIPrefabs/Tabs/Alliance/Alliance_HelpUpgradeTab");
        Map(TabId.Alliance_InfoTab,                     "UIPrefabs/Tabs/Alliance/Alliance_InfoTab");
        Map(TabId.Alliance_InvitationTab,               "UIPrefabs/Tabs/Alliance/Alliance_InvitationTab");
        Map(TabId.Alliance_ListTab,                     "UIPrefabs/Tabs/Alliance/Alliance_ListTab");
        Map(TabId.Alliance_ManagementTab,               "UIPrefabs/Tabs/Alliance/Alliance_ManagementTab");
        Map(TabId.Alliance_MembershipTab,               "UIPrefabs/Tabs/Alliance/Alliance_MembershipTab");
        Map(TabId.Alliance_MembersRankingTab,           "UIPrefabs/Tabs/Alliance/Alliance_MembersRankingTab");
        Map(TabId.Alliance_MessageWallTab,              "UIPrefabs/Tabs/Alliance/Alliance_MessageWallTab");
        Map(TabId.Alliance_MyAllianceTab,               "UIPrefabs/Tabs/Alliance/Alliance_MyAllianceTab");
        Map(TabId.Alliance_RequestsTab,                 "UIPrefabs/Tabs/Alliance/Alliance_RequestsTab");
        Map(TabId.Alliance_StatisticTab,                "UIPrefabs/Tabs/Alliance/Alliance_StatisticTab");
        Map(TabId.Alliance_TransferPowerTab,            "UIPrefabs/Tabs/Alliance/Alliance_TransferPowerTab");
        Map(TabId.Alliance_BannerEditorTab,             "UIPrefabs/Tabs/Alliance/Alliance_BannerEditorTab");

        //Buildings
        Map(TabId.BarracksTroopsTab,                    "UIPrefabs/Tabs/Barracks/BarracksTroopsTab");
        // The heading says Buildings, but the entries from here on cover many features and are
        // only loosely sorted; look a tab up by its id rather than by section.
        Map(TabId.BankCrystalsTab,                      "UIPrefabs/Tabs/Bank/BankCrystalsTab");
        // BankDailyOffersTab and BankSubscriptionsTab are mapped here, but no window entry in this
        // constructor lists them.
        Map(TabId.BankDailyOffersTab,                   "UIPrefabs/Tabs/Bank/BankDailyOffersTab");
        Map(TabId.BankSubscriptionsTab,                 "UIPrefabs/Tabs/Bank/BankSubscriptionsTab");
        Map(TabId.BankOffersTab,                        "UIPrefabs/Tabs/Bank/BankOffersTab");
        Map(TabId.BundleDetailTab,                      "UIPrefabs/Tabs/Bank/BundleDetailTab");
        Map(TabId.BarracksTrainingTab,                  "UIPrefabs/Tabs/Barracks/BarracksTrainingTab");
        Map(TabId.BoostShopCategoriesTab,               "UIPrefabs/Tabs/BoostersShopCategories/BoostShopCategoriesTab");
        Map(TabId.ChangeNameAndUserPicTab,              "UIPrefabs/Tabs/ChangeNameAndUserPic/ChangeNameAndUserPicTab");
        Map(TabId.ChatClanTab,                          "UIPrefabs/Tabs/Chat/ChatClanTab");
        Map(TabId.ChatCommonTab,                        "UIPrefabs/Tabs/Chat/ChatCommonTab");
        Map(TabId.ChatLocalizedTab,                     "UIPrefabs/Tabs/Chat/ChatLocalizedTab");
        // ChatPrivateTab sits in a ChatPrivate folder, apart from the other chat tabs in Chat; the
        // path decides the folder, not the id.
        Map(TabId.ChatPrivateTab,                       "UIPrefabs/Tabs/ChatPrivate/ChatPrivateTab");
        Map(TabId.ChooseArmyTab,                        "UIPrefabs/Tabs/ChooseArmy/ChooseArmyTab");
        Map(TabId.CitadelProfileTab,                    "UIPrefabs/Tabs/Citadel/CitadelProfileTab");
        Map(TabId.CitadelStaticticsTab,                 "UIPrefabs/Tabs/Citadel/CitadelStaticticsTab");
        Map(TabId.CitadelStatInfoTab,                   "UIPrefabs/Tabs/CitadelStatInfo/CitadelStatInfoTab");
        Map(TabId.CombatUnitInfoTab,                    "UIPrefabs/Tabs/CombatUnit/CombatUnitInfoTab");
        Map(TabId.CombatUnitSkinTab,                    "UIPrefabs/Tabs/CombatUnit/CombatUnitSkinTab");
        Map(TabId.ConstructionTab,                      "UIPrefabs/Tabs/Construction/ConstructionTab");
        Map(TabId.DailyQuests_AllianceTab,              "UIPrefabs/Tabs/DailyQuests/DailyQuests_AllianceTab");
        Map(TabId.DailyQuests_PersonalTab,              "UIPrefabs/Tabs/DailyQuests/DailyQuests_PersonalTab");
        Map(TabId.DailyQuests_PremiumTab,               "UIPrefabs/Tabs/DailyQuests/DailyQuests_PremiumTab");
        Map(TabId.DebugSettingsTab,                     "UIPrefabs/Tabs/DebugSettings/DebugSettingsTab");
        Map(TabId.EquipmentItemsTab,                    "UIPrefabs/Tabs/EquipmentItems/EquipmentItemsTab");
        Map(TabId.EventsInfoTab,                        "UIPrefabs/Tabs/EventInfo/EventsInfoTab");
        Map(TabId.EventsRankingTab,                     "UIPrefabs/Tabs/EventInfo/EventsRankingTab");
        Map(TabId.EventsTab,                            "UIPrefabs/Tabs/Events/EventsTab");
        Map(TabId.GarrisonReadyToJointAttakTab,         "UIPrefabs/Tabs/Garrison/GarrisonReadyToJointAttakTab");
        Map(TabId.GarrisonReinforcementsTab,            "UIPrefabs/Tabs/Garrison/GarrisonReinforcementsTab");
        // This one path serves every window that lists GeneralInfoTab, including the non-PC
        // Academy, Forge, Workshop and GeneralResourceInformation entries below.
        Map(TabId.GeneralInfoTab,                       "UIPrefabs/Tabs/GeneralInfoTab");
        // GeneralInfoWideTab is mapped on every platform, but only the PC branch puts it in window
        // tab lists (Academy, Forge, BarracksWide, HeroHouseWide).
        Map(TabId.GeneralInfoWideTab,                   "UIPrefabs/Tabs/GeneralInfoWindowsTab");
        Map(TabId.HeroBonusesTab,                       "UIPrefabs/Tabs/HeroBonuses/HeroBonusesTab");
        Map(TabId.HeroChangeSkinTab,                    "UIPrefabs/Tabs/HeroChangeSkin/HeroChangeSkinTab");
        Map(TabId.HeroDollTab,                          "UIPrefabs/Tabs/HeroHouse/HeroDollTab");
        Map(TabId.HeroInvaderSkillsTreeTab,             "UIPrefabs/Tabs/HeroSkillsTree/HeroInvaderSkillsTreeTab");
        Map(TabId.HeroMainSkillsTreeTab,                "UIPrefabs/Tabs/HeroSkillsTree/HeroMainSkillsTreeTab");
        Map(TabId.HeroSkillUpgradeTab,                  "UIPrefabs/Tabs/HeroSkillsUpgrade/HeroSkillUpgradeTab");
        Map(TabId.HospitalHealingTab,                   "UIPrefabs/Tabs/Hospital/HospitalHealingTab");
        Map(TabId.HospitalResurrectionTab,              "UIPrefabs/Tabs/Hospital/HospitalResurrectionTab");
        // The folder is spelled "IncommingAttackList" while the file is "IncomingAttackListTab";
        // both parts must match the asset names exactly.
        Map(TabId.IncomingAttackListTab,                "UIPrefabs/Tabs/IncommingAttackList/IncomingAttackListTab");
        // The id ItemsInventoryTab resolves to a prefab named HeroStoreInventoryTab in an
        // ItemsStore folder.
        Map(TabId.ItemsInventoryTab,                    "UIPrefabs/Tabs/ItemsStore/HeroStoreInventoryTab");
        Map(TabId.JointAttackInfoTab,                   "UIPrefabs/Tabs/JointAttackInfo/JointAttackInfoTab");
        Map(TabId.MarchInfoTab,                         "UIPrefabs/Tabs/MarchInfo/MarchInfoTab");
        Map(TabId.MarkersTab,                           "UIPrefabs/Tabs/Markers/MarkersTab");
        Map(TabId.MarketAidTab,                         "UIPrefabs/Tabs/Market/MarketAidTab");
        Map(TabId.MarketResourcesHelpTab,               "UIPrefabs/Tabs/MarketResourcesHelp/MarketResourcesHelpTab");
        Map(TabId.MenagerieTrainingTab,                 "UIPrefabs/Tabs/Menagerie/MenagerieTrainingTab");
        Map(TabId.MenagerieTroopsTab,                   "UIPrefabs/Tabs/Menagerie/MenagerieTroopsTab");
        Map(TabId.MenuTab,                              "UIPrefabs/Tabs/Menu/MenuTab");
        Map(TabId.NewsTab,                              "UIPrefabs/Tabs/News/NewsTab");
        Map(TabId.PersonalReportInfoTab,                "UIPrefabs/Tabs/PersonalReportInfo/PersonalReportInfoTab");
        Map(TabId.PlayerInfoTab,                        "UIPrefabs/Tabs/PlayerInfo/PlayerInfoTab");
        Map(TabId.PurchaseShopItemsTab,                 "UIPrefabs/Tabs/PurchaseShopItems/PurchaseShopItemsTab");
        Map(TabId.QuestInfoTab,                         "UIPrefabs/Tabs/QuestInfo/QuestInfoTab");
        Map(TabId.QuestsTab,                            "UIPrefabs/Tabs/Quests/QuestsTab");
        // RankingAlliancesTab is mapped, but the Ranking window above lists only the two
        // user-ranking tabs.
        Map(TabId.RankingAlliancesTab,                  "UIPrefabs/Tabs/Ranking/RankingAlliancesTab");
        Map(TabId.RankingKingdomUsersTab,               "UIPrefabs/Tabs/Ranking/RankingKingdomUsersTab");
        Map(TabId.RankingAllKingdomsUsersTab,           "UIPrefabs/Tabs/Ranking/RankingAllKingdomsUsersTab");
        Map(TabId.ReinforcementDetailTab,               "UIPrefabs/Tabs/ReinforcementDetail/ReinforcementDetailTab");
        Map(TabId.ResearchTreeTab,                      "UIPrefabs/Tabs/ResearchTree/ResearchTreeTab");
        Map(TabId.SettingsTab,                          "UIPrefabs/Tabs/Settings/SettingsTab");
        Map(TabId.PushSettingsTab,                      "UIPrefabs/Tabs/Settings/PushSettingsTab");
        Map(TabId.ShrineOfWarJointAttacksTab,           "UIPrefabs/Tabs/ShrineOfWar/ShrineOfWarJointAttacksTab");
        Map(TabId.StaffGarrisonTab,                     "UIPrefabs/Tabs/Staff/StaffGarrisonTab");
        Map(TabId.StaffMarchesTab,                      "UIPrefabs/Tabs/Staff/StaffMarchesTab");
        Map(TabId.StaffTroopsInfoTab,                   "UIPrefabs/Tabs/Staff/StaffTroopsInfoTab");
        Map(TabId.SystemReportInfoTab,                  "UIPrefabs/Tabs/SystemReportInfo/SystemReportInfoTab");
        Map(TabId.VipStatusBonusesTab,                  "UIPrefabs/Tabs/VipStatusBonuses/VipStatusBonusesTab");
        Map(TabId.VipStatusTab,                         "UIPrefabs/Tabs/VipStatusInfo/VipStatusTab");
        Map(TabId.WatchtowerNavigatorTab,               "UIPrefabs/Tabs/WatchTower/WatchtowerNavigatorTab");
        Map(TabId.DailyBonusTab,                        "UIPrefabs/Tabs/DailyBonus/DailyBonusTab");

        // These tabs back the AllianceHall windows defined under the Top heading.
        Map(TabId.AllianceHallListTab,                  "UIPrefabs/Tabs/AllianceHalls/AllianceHallListTab");
        Map(TabId.AllianceHallInfoTab,                  "UIPrefabs/Tabs/AllianceHalls/AllianceHallInfoTab");
        Map(TabId.AllianceHallResourcesTab,             "UIPrefabs/Tabs/AllianceHalls/AllianceHallResourcesTab");
        Map(TabId.AllianceHallReinforcementTab,         "UIPrefabs/Tabs/AllianceHalls/AllianceHallReinforcementTab");
        Map(TabId.AllianceHallResourcesAidTab,          "UIPrefabs/Tabs/AllianceHalls/AllianceHallResourcesAidTab");
        Map(TabId.AllianceHallResourcesHelpTab,         "UIPrefabs/Tabs/AllianceHalls/AllianceHallResourcesHelpTab");

        Map(TabId.BoostsShopTab,                        "UIPrefabs/Tabs/BoostersShopCategories/BoostsShopTab");

        // These union tabs are the four tabs of the Troops window, each gathering one building's
        // troop view into a single window.
        Map(TabId.StaffUnionTab,                        "UIPrefabs/Tabs/Troops/StaffUnionTab");
        Map(TabId.BarracksUnionTab,                     "UIPrefabs/Tabs/Troops/BarracksUnionTab");
        Map(TabId.MenagerieUnionTab,                    "UIPrefabs/Tabs/Troops/MenagerieUnionTab");
        Map(TabId.HospitalUnionTab,                     "UIPrefabs/Tabs/Troops/HospitalUnionTab");

        Map(TabId.QuestsUnionTab,                       "UIPrefabs/Tabs/QuestsUnion/QuestsUnionTab");

        Map(TabId.CampaignActTab,                       "UIPrefabs/Tabs/Campaign/CampaignActTab");

        Map(TabId.MiniMapTab,                           "UIPrefabs/Tabs/MiniMap/MiniMapTab");

        Map(TabId.ChatModerationTab,                    "UIPrefabs/Tabs/Chat/ChatModerationTab");
        // InformationTab, like GeneralInfoTab, sits directly under UIPrefabs/Tabs with no feature
        // subfolder.
        Map(TabId.InformationTab,                       "UIPrefabs/Tabs/InformationTab");
        // EquipmentItemInfoWideTab is always mapped, but only the PC EquipmentItemInfoWide window
        // lists it; the non-PC entry uses EquipmentItemInfoTab.
        Map(TabId.EquipmentItemInfoWideTab,             "UIPrefabs/Tabs/EquipmentItemInfo/EquipmentItemInfoWindowsTab");
        Map(TabId.EquipmentItemInfoTab,                 "UIPrefabs/Tabs/EquipmentItemInfo/EquipmentItemInfoTab");
        // HeroSkillsUnionTab is mapped on every platform, yet the only window listing it,
        // HeroSkillsUnion, is added only in the PC branch.
        Map(TabId.HeroSkillsUnionTab,                   "UIPrefabs/Tabs/HeroSkillsTree/HeroSkillsUnionTab");
        Map(TabId.MailBlacklistTab,                     "UIPrefabs/Tabs/Mail/MailBlacklistTab");
        Map(TabId.KingdomsListTab,                      "UIPrefabs/Tabs/Kingdom/KingdomsListTab");
        Map(TabId.AllianceStore,                        "UIPrefabs/Tabs/AllianceStore/AllianceStoreTab");
        Map(TabId.AllianceShop,                         "UIPrefabs/Tabs/AllianceStore/AllianceShopTab");
        Map(TabId.AllianceShopHistory,                  "UIPrefabs/Tabs/AllianceStore/AllianceShopHistoryTab");
        // The tab ids in this run map to prefabs whose names do not follow the id: ArchiveNewsTab
        // to NewsArchiveTab, and the second-queue tabs to BuilderQueueTab and ResearcherQueueTab.
        Map(TabId.ArchiveNewsTab,                       "UIPrefabs/Tabs/News/NewsArchiveTab");
        Map(TabId.SecondBuilderTab,                     "UIPrefabs/Tabs/TaskQueue/BuilderQueueTab");
        Map(TabId.SecondResearcherTab,                  "UIPrefabs/Tabs/TaskQueue/ResearcherQueueTab");
        Map(TabId.KingdomInfoTab,                       "UIPrefabs/Tabs/Kingdom/KingdomInfoTab");
        Map(TabId.ClanWars_CompetitionTab,              "UIPrefabs/Tabs/ClanWars/ClanWars_CompetitionTab");
        Map(TabId.ClanWars_RankingListTab,              "UIPrefabs/Tabs/ClanWars/ClanWars_RankingListTab");
        Map(TabId.ClanWars_TournamentTab,               "UIPrefabs/Tabs/ClanWars/ClanWars_TournamentTab");
        Map(TabId.Referral,                             "UIPrefabs/Tabs/Referral/ReferralTab");
        // Backs the TriggeredOffers window; it sits in the Bank folder beside the other bank tabs.
        Map(TabId.BankTriggeredOffersTab,               "UIPrefabs/Tabs/Bank/BankTriggeredOffersTab");

        // Read once, here. Each branch maps the same window and tab ids to different prefabs or
        // tab lists. PC variants usually point to "...WindowsTab" prefabs and GeneralInfoWideTab.
        // Because this block runs after all shared entries and Map overwrites, a key repeated here
        // would replace its shared value.
        if (Game.IsPCVersion) {
            //// Windows
            Map(WindowId.Academy,                   "UIPrefabs/Windows/Academy",                    TabId.GeneralInfoWideTab, TabId.ResearchCategoriesTab);
            // The tab path is chosen by platform even though both branches register the Academy
            // window under the same window prefab path.
            Map(TabId.ResearchCategoriesTab,        "UIPrefabs/Tabs/Academy/ResearchCategoriesWindowsTab");

            // On PC this id gets its own "GeneralInformationWide" prefab and
            // BuildingsGeneralInfoTab. The non-PC branch reuses the plain GeneralInformation
            // prefab and GeneralInfoTab, and never adds BuildingsGeneralInfoTab at all.
            Map(WindowId.GeneralResourceInformation, "UIPrefabs/Windows/GeneralInformationWide",        TabId.BuildingsGeneralInfoTab);
            Map(TabId.BuildingsGeneralInfoTab,      "UIPrefabs/Tabs/Building_GeneralInfoWindowsTab");

            // Same window path on both platforms; only the first tab (GeneralInfoWideTab here,
            // GeneralInfoTab otherwise) and the tab prefab paths differ.
            Map(WindowId.Forge,                     "UIPrefabs/Windows/Forge",                          TabId.GeneralInfoWideTab, TabId.Forge_MaterialsTab, TabId.Forge_EquipmentTab, TabId.Forge_StockTab);
            // Also used by the shared CraftEquipmentItem window, which gets this PC tab prefab on
            // PC.
            Map(TabId.CraftEquipmentItemTab,        "UIPrefabs/Tabs/CraftEquipmentItem/CraftEquipmentItemWindowsTab");
            Map(TabId.Forge_EquipmentTab,           "UIPrefabs/Tabs/Forge/Forge_EquipmentWindowsTab");
            Map(TabId.Forge_MaterialsTab,           "UIPrefabs/Tabs/Forge/Forge_MaterialsWindowsTab");
            Map(TabId.Forge_StockTab,               "UIPrefabs/Tabs/Forge/Forge_StockWindowsTab");

            // These two tabs belong to the shared Mail window, so the Mail window entry stays the
            // same while its tab prefabs switch by platform.
            Map(TabId.ReportsTab,                   "UIPrefabs/Tabs/Mail/ReportsWindowsTab");
            Map(TabId.SystemReportsTab,             "UIPrefabs/Tabs/Mail/SystemReportsWindowsTab");

            // On PC, Workshop starts with its own Workshop_GeneralInfoTab. That tab is added only
            // in this branch, and the non-PC Workshop uses GeneralInfoTab instead.
            Map(WindowId.Workshop,                  "UIPrefabs/Windows/Workshop",                       TabId.Workshop_GeneralInfoTab, TabId.Workshop_FuseGemsTab, TabId.Workshop_InlayTab, TabId.Workshop_CacheTab);
            Map(TabId.Workshop_GeneralInfoTab,      "UIPrefabs/Tabs/Workshop/Workshop_GeneralInfoWindowsTab");
            // Also reached through the shared GemsCache window, whose only tab is
            // Workshop_CacheTab.
            Map(TabId.Workshop_CacheTab,            "UIPrefabs/Tabs/Workshop/Workshop_CacheWindowsTab");
            Map(TabId.Workshop_FuseGemsTab,         "UIPrefabs/Tabs/Workshop/Workshop_FuseGemsWindowsTab");
            Map(TabId.Workshop_InlayTab,            "UIPrefabs/Tabs/Workshop/Workshop_InlayWindowsTab");

            //// Wide windows

            Map(WindowId.EquipmentItemInfoWide,     "UIPrefabs/Windows/EquipmentItemInfoWide",          TabId.EquipmentItemInfoWideTab);

            // BarracksWide uses the same Barracks window prefab as WindowId.Barracks, but on PC
            // lists two tabs instead of three, with a wide troops tab in place of the troops and
            // training tabs.
            Map(WindowId.BarracksWide,              "UIPrefabs/Windows/Barracks",                       TabId.GeneralInfoWideTab, TabId.BarracksTroopsWideTab);
            Map(TabId.BarracksTroopsWideTab,        "UIPrefabs/Tabs/Barracks/BarracksTroopsWindowsTab");

            // On PC the hero house has a separate "HeroHouseWide" prefab with only two tabs, while
            // WindowId.HeroHouse keeps its five.
            Map(WindowId.HeroHouseWide,             "UIPrefabs/Windows/HeroHouseWide",                  TabId.GeneralInfoWideTab, TabId.HeroDollWideTab);
            Map(TabId.HeroDollWideTab,              "UIPrefabs/Tabs/HeroHouse/HeroDollWindowsTab");

            // Registered only on PC. It reuses the HeroSkills window prefab with the single
            // HeroSkillsUnionTab, so on other platforms WindowsIdMap has no HeroSkillsUnion key.
            Map(WindowId.HeroSkillsUnion,           "UIPrefabs/Windows/HeroSkills",                     TabId.HeroSkillsUnionTab);

            // These three tabs belong to the shared Mail and MailContacts windows;
            // MailBlacklistTab, their neighbour in MailContacts, is mapped once in the shared
            // section.
            Map(TabId.MailContactsTab,              "UIPrefabs/Tabs/Mail/MailContactsWindowsTab");
            Map(TabId.MailFavoritesTab,             "UIPrefabs/Tabs/Mail/MailFavoritesWindowsTab");
            Map(TabId.MailConversationsTab,         "UIPrefabs/Tabs/Mail/MailConversationsWindowsTab");
        } else {
            //// Windows

            Map(WindowId.Academy,                   "UIPrefabs/Windows/Academy",                    TabId.GeneralInfoTab, TabId.ResearchCategoriesTab);
            // The mobile counterpart of the PC ResearchCategoriesWindowsTab; the Academy window
            // here lists GeneralInfoTab in place of GeneralInfoWideTab.
            Map(TabId.ResearchCategoriesTab,        "UIPrefabs/Tabs/Academy/ResearchCategoriesTab");

            // Points this id to the same prefab and tab as WindowId.GeneralInformation, so on
            // non-PC platforms the two ids show the same content.
            Map(WindowId.GeneralResourceInformation,"UIPrefabs/Windows/GeneralInformation",             TabId.GeneralInfoTab);

            // Identical to the PC Forge entry except that GeneralInfoTab replaces
            // GeneralInfoWideTab as the first tab.
            Map(WindowId.Forge,                     "UIPrefabs/Windows/Forge",                          TabId.GeneralInfoTab, TabId.Forge_MaterialsTab, TabId.Forge_EquipmentTab, TabId.Forge_StockTab);
            Map(TabId.CraftEquipmentItemTab,        "UIPrefabs/Tabs/CraftEquipmentItem/CraftEquipmentItemTab");
            Map(TabId.Forge_EquipmentTab,           "UIPrefabs/Tabs/Forge/Forge_EquipmentTab");
            Map(TabId.Forge_MaterialsTab,           "UIPrefabs/Tabs/Forge/Forge_MaterialsTab");
            Map(TabId.Forge_StockTab,               "UIPrefabs/Tabs/Forge/Forge_StockTab");

            // The non-PC paths drop the "Windows" suffix used by the PC variants in the other
            // branch.
            Map(TabId.ReportsTab,                   "UIPrefabs/Tabs/Mail/ReportsTab");
            Map(TabId.SystemReportsTab,             "UIPrefabs/Tabs/Mail/SystemReportsTab");
            
            // Workshop_GeneralInfoTab is never added in this branch, and this tab list does not
            // include it.
            Map(WindowId.Workshop,                  "UIPrefabs/Windows/Workshop",                       TabId.GeneralInfoTab, TabId.Workshop_FuseGemsTab, TabId.Workshop_InlayTab, TabId.Workshop_CacheTab);
            Map(TabId.Workshop_CacheTab,            "UIPrefabs/Tabs/Workshop/Workshop_CacheTab");
            Map(TabId.Workshop_FuseGemsTab,         "UIPrefabs/Tabs/Workshop/Workshop_FuseGemsTab");
            Map(TabId.Workshop_InlayTab,            "UIPrefabs/Tabs/Workshop/Workshop_InlayTab");

            //// Wide windows

            //same as mobile
            Map(WindowId.EquipmentItemInfoWide,     "UIPrefabs/Windows/EquipmentItemInfoWide",          TabId.EquipmentItemInfoTab);

            // On non-PC platforms BarracksWide repeats WindowId.Barracks exactly: the same prefab
            // and the same three tabs in the same order.
            Map(WindowId.BarracksWide,              "UIPrefabs/Windows/Barracks",                       TabId.GeneralInfoTab, TabId.BarracksTroopsTab, TabId.BarracksTrainingTab);
            // BarracksTroopsWideTab is still added here, pointing to the mobile troops tab prefab,
            // although BarracksWide in this branch lists BarracksTroopsTab instead.
            Map(TabId.BarracksTroopsWideTab,        "UIPrefabs/Tabs/Barracks/BarracksTroopsTab");

            // same as mobile
            Map(WindowId.HeroHouseWide,             "UIPrefabs/Windows/HeroHouse",                      TabId.GeneralInfoTab, TabId.HeroDollTab, TabId.HeroMainSkillsTreeTab, TabId.HeroInvaderSkillsTreeTab, TabId.HeroBonusesTab);

            // The mobile versions of the mail tabs that the PC branch maps to "...WindowsTab"
            // prefabs; the same three ids are covered in both branches.
            Map(TabId.MailContactsTab,              "UIPrefabs/Tabs/Mail/MailContactsTab");
            Map(TabId.MailFavoritesTab,             "UIPrefabs/Tabs/Mail/MailFavoritesTab");
            Map(TabId.MailConversationsTab,         "UIPrefabs/Tabs/Mail/MailConversationsTab");
        }
    }

    /// <summary>
    /// The parameter named tabId holds the WindowId key. Assigning through the indexer means a
    /// second Map for the same window silently replaces the first, including its tab list. The tabs
    /// array is passed on as received: the array the compiler built from the call's arguments,
    /// which is empty when none are given.
    /// </summary>
    private void Map(WindowId tabId, string path, params TabId[] tabs) {
        _windowsIdMap[tabId] = new WindowIdMap(path, tabs);
    }

    /// <summary>
    /// Overwrites on a repeated PopupId as well; a popup entry holds only its path.
    /// </summary>
    private void Map(PopupId popupId, string path) {
        _popupsIdMap[popupId] = new PrefabPathMap(path);
    }

    /// <summary>
    /// Overwrites on a repeated TabId. Every window that lists this tab gets the same path, so the
    /// last Map call for a TabId decides it for all of them.
    /// </summary>
    private void Map(TabId tabId, string path) {
        _tabsIdMap[tabId] = new PrefabPathMap(path);
    }
}
