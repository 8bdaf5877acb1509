/*
 * Dispatches named server notifications to typed callbacks. Each instance holds a table from
 * notification name to the payload type that name carries. Process looks up the name, passes the
 * raw data and that type to the inherited Deserialize, and hands the result to the inherited Call
 * under the same name. Each Subscribe* method registers a callback with the inherited Subscribe
 * under the same string key, wrapped in a lambda that casts the object back to its typed payload.
 * For every notification, the table key, the key used in its Subscribe* method and the cast type
 * must all agree.
 */
using System;
using System.Collections.Generic;

using BelneVo.Flibustiers.Client.Api;
using BelneVo.Flibustiers.Client.Api.Lifetimes;

namespace BelneVo.Flibustiers.Common.Api
{
    /// <summary>
    /// Abstract base that adds a name-to-type table and typed subscription helpers on top of
    /// ListenerBase. Subscription storage, deserialization and dispatch come from ListenerBase, so
    /// a derived class supplies only what ListenerBase and INotifyServiceListener leave abstract.
    /// Adding a notification takes two edits in this class: a table entry in CreateMethodTable and
    /// a matching Subscribe* method.
    /// </summary>
    public abstract class NotifyServiceNotificationProcessor : ListenerBase, INotifyServiceListener
    { 
        /// <summary>
        /// Maps notification name to the payload type that Process asks Deserialize to produce.
        /// Keys use the default ordinal, case-sensitive string comparison, so "timerAdded" would
        /// not match "TimerAdded". The field is private and only CreateMethodTable writes to it, so
        /// after construction Process only reads it.
        /// </summary>
        private Dictionary<string, Type> _methods = new Dictionary<string, Type>();

        /// <summary>
        /// The field initializer for _methods runs before the ListenerBase constructor, and
        /// CreateMethodTable runs after it. The dictionary therefore exists but is still empty
        /// while the base constructor runs; it is filled only once this constructor body executes.
        /// </summary>
        public NotifyServiceNotificationProcessor()
        {
            CreateMethodTable();
        }

        /// <summary>
        /// Fills _methods with every notification name that Process will accept. A name left out of
        /// this table is dropped silently by Process, even if a Subscribe* method exists for it.
        /// The indexer assignment used here overwrites silently, so a duplicated key would keep
        /// only the type from its last line rather than throw.
        /// </summary>
        private void CreateMethodTable()
        {
            // Each line pairs the wire name of a notification with the type its payload
            // deserializes to. The name must be spelled exactly as in the matching Subscribe*
            // call, and the type must be the one its callback casts to.
            _methods["BuildingChanged"] = typeof (BuildingChangedNotification);
            _methods["InventoryChanged"] = typeof (InventoryItems);
            _methods["EquipmentInventoryChanged"] = typeof (EquipmentInventoryDelta);
            _methods["BoostChanged"] = typeof (ExtendedBoostList);
            _methods["InventoryDelta"] = typeof (InventoryDeltaNotification);
            _methods["CustomPrizeChestStateChanged"] = typeof (CustomPrizeChestStateChangedNotification);
            _methods["UserNameChanged"] = typeof (UserNameChangedNotification);
            _methods["CityNameChanged"] = typeof (CityNameChangedNotification);
            _methods["MarchStatusChanged"] = typeof (MarchInfo);
            // TimerAdded and TimerUpdated both carry TimerInfo, but TimerFinished carries only
            // TimerId. A subscriber to the finished notification therefore gets an identifier
            // rather than the full timer state.
            _methods["TimerAdded"] = typeof (TimerInfo);
            _methods["TimerUpdated"] = typeof (TimerInfo);
            _methods["TimerFinished"] = typeof (TimerId);
            _methods["CityArmyChanged"] = typeof (CityArmyChangedNotification);
            _methods["ResearchChanged"] = typeof (ResearchChangedNotification);
            _methods["HeroChanged"] = typeof (HeroInfo);
            _methods["HeroLevelChanged"] = typeof (HeroLevelInfo);
            _methods["HeroTalentMastered"] = typeof (HeroTalentWithLevel);
            _methods["DailyQuestStatusChanged"] = typeof (DailyQuestInfo);
            _methods["DailyQuestsRefreshed"] = typeof (DailyQuestContainer);
            _methods["SuggestedQuestCompleted"] = typeof (SuggestedQuestCompletedNotification);
            _methods["SuggestedQuestCountChanged"] = typeof (SuggestedQuestCountChangedNotification);
            // The key reads "KingdomEventBoostChanged" while its payload type is
            // KimgdomEventBoostList. The key string and the type name are independent, so only the
            // key has to match SubscribeKingdomEventBoostChanged.
            _methods["KingdomEventBoostChanged"] = typeof (KimgdomEventBoostList);
            _methods["MyLadderPointsChanged"] = typeof (MyLadderPointsChangedNotification);
            _methods["CalendarStateUpdated"] = typeof (CalendarStateUpdatedNotification);
            _methods["GemFuseQueueChanged"] = typeof (GemFuseQueueChangeNotification);
            _methods["CraftQueueChanged"] = typeof (CraftQueueChangeNotification);
            _methods["LokiChestChanged"] = typeof (LokiChestState);
            _methods["DailyChestChanged"] = typeof (DailyChestState);
            _methods["DailyBonusReady"] = typeof (DailyBonusesData);
            _methods["VipChanged"] = typeof (VipStatus);
            _methods["ReportAcquired"] = typeof (ReportAcquiredNotification);
            _methods["ReportsCountUpdated"] = typeof (ReportStats);
            _methods["KingdomCellChanged"] = typeof (KingomCellWithLocation);
            // Void marks a notification whose only meaning is that it arrived.
            // KingdomMapInvalidated, AllReinforcementsUpdated, NewsReceived and MigrationCompleted
            // all map to it, and Deserialize is still asked to produce a Void instance for them.
            _methods["KingdomMapInvalidated"] = typeof (Void);
            // MarchAppeared and MarchUpdated share MarchVisualData. MarchDisappeared sends only a
            // MarchId, so a handler removing a march has to locate it by that id.
            _methods["MarchAppeared"] = typeof (MarchVisualData);
            _methods["MarchDisappeared"] = typeof (MarchId);
            _methods["MarchUpdated"] = typeof (MarchVisualData);
            _methods["ReceivedReinforcementUpdated"] = typeof (ReinforcementNotification);
            _methods["AllReinforcementsUpdated"] = typeof (Void);
            _methods["AllianceRankChanged"] = typeof (AllianceMemberStatusNotification);
            _methods["MyAllianceInfoUpdated"] = typeof (MyAllianceInfoUpdatedNotification);
            // Kingdom and alliance chat arrive under separate keys with the same ChatMessageEntry
            // payload. Callers tell the channel apart by which Subscribe* method they used, not by
            // the payload type.
            _methods["KingdomChatMessageReceived"] = typeof (ChatMessageEntry);
            _methods["AllianceChatMessageReceived"] = typeof (ChatMessageEntry);
            _methods["PrivateMailReceived"] = typeof (PrivateMailNotification);
            _methods["BoosterStateChanged"] = typeof (ActiveBoosterCardData);
            _methods["NewsReceived"] = typeof (Void);
            _methods["SubmissionRequestSent"] = typeof (AllianceId);
            _methods["NumberOfAvailableHelpsChanged"] = typeof (NumberOfAllianceHelpChangedNotification);
            _methods["MyAllianceHelpChanged"] = typeof (MyAllianceHelpEntry);
            _methods["HelpReceived"] = typeof (HelpReceivedNotification);
            _methods["AllianceWallChanged"] = typeof (AllianceMessageWallChangedNotification);
            _methods["IncomingAttackChanged"] = typeof (IncomingAttackNotification);
            _methods["JointAttackStateChanged"] = typeof (JointAttackStateChangedNotification);
            _methods["NumberOfAllianceInvitesAndSubmissionsChanged"] = typeof (AmountOfAllianceInvitesChangedNotification);
            _methods["NumberOfUserInvitesAndSubmissionsChanged"] = typeof (UserSubmissionNumberTips);
            // Four offer notifications share BankOffers: BankOffersUpdated, DailyOffersUpdated,
            // GoldBundleOffersUpdated and TriggeredOffersUpdated. Each still has its own key, so
            // subscribing to one does not deliver the others.
            _methods["BankOffersUpdated"] = typeof (BankOffers);
            _methods["DailyOffersUpdated"] = typeof (BankOffers);
            _methods["GoldBundleOffersUpdated"] = typeof (BankOffers);
            _methods["TriggeredOffersUpdated"] = typeof (BankOffers);
            _methods["NotifyServerMaintenance"] = typeof (ServerMaintenanceInfo);
            _methods["CompensationAppeared"] = typeof (AddCompensationNotification);
            _methods["CompensationCanceled"] = typeof (CancelCompensationNotification);
            _methods["SocialIdChanged"] = typeof (SocialIdList);
            _methods["FBSocialAccessTokenAvailable"] = typeof (FBAccessTokenAvailable);
            // Some keys, such as this one, end in "Notification". The Subscribe* method names
            // repeat the full key, which is why their names also end that way.
            _methods["PrestigePointsAmountChangedNotification"] = typeof (PrestigePoints);
            _methods["AllianceShopItemsQuantityChangedNotification"] = typeof (AllianceShopItem);
            _methods["LoyaltyPointsEarnedForAllyHelpNotification"] = typeof (DailyHelpLoyaltyPoints);
            _methods["CvcUserInfoUpdated"] = typeof (CvcUserInfo);
            _methods["AllianceHallConvoyUpdated"] = typeof (AllianceHallConvoyUpdatedNotification);
            _methods["AllianceHallCaptured"] = typeof (AllianceHallCapturedNotification);
            _methods["AllianceHallTaxChanged"] = typeof (AllianceHallTaxChangedNotification);
            _methods["AllianceHallResourceStorageChanged"] = typeof (AllianceHallResourcesChangedNotification);
            _methods["AllianceHallsStateChanged"] = typeof (AllianceHallsStateChangedNotification);
            _methods["AllianceHallTaxChangeAvailable"] = typeof (AllianceHallTaxChangeAvailableNotification);
            _methods["AllianceHallReinforcementsChanged"] = typeof (AllianceHallReinforcementsChangedNotification);
            _methods["CampaignUpdated"] = typeof (CampaignUpdatedNotification);
            _methods["SatelliteUpdated"] = typeof (RpcSatelliteData);
            _methods["FreeShieldActivationTicksChanged"] = typeof (FreeShieldActivationTicksChangedNotification);
            _methods["GachaChestStateUpdated"] = typeof (GachaChestDataUpdatedNotification);
            _methods["GachaChestAvailableToClaim"] = typeof (GachaChestAvailableLootState);
            // ChatStatusChanged and ChatUserRemovedAllMessagesNotification share
            // ChatStatusChangedInfo. YouBannedFromChat uses a different type, ChatStatus.
            _methods["ChatStatusChanged"] = typeof (ChatStatusChangedInfo);
            _methods["ChatUserRemovedAllMessagesNotification"] = typeof (ChatStatusChangedInfo);
            _methods["YouBannedFromChat"] = typeof (ChatStatus);
            _methods["AddMaintenanceNotification"] = typeof (MaintenanceNotification);
            _methods["MigrationToKingdomCompletedNotification"] = typeof (MigrateToKingdomResult);
            _methods["DorberoAnalyticsEvent"] = typeof (DorbeRoAnalyticsMsg);
            _methods["GenericClientAnalyticEventNotification"] = typeof (GenericClientAnalyticEvent);
            _methods["BankLevelResetTimeUpdatedNotification"] = typeof (BankResetInfo);
            _methods["MigrationCompleted"] = typeof (Void);
            // This notification carries a BoolAck rather than a type of its own. Its callback
            // therefore receives a BoolAck instance.
            _methods["CvCStarterPackReadyToClaimNotification"] = typeof (BoolAck);
            _methods["CvCCatogirizedAlliancePairStateNotification"] = typeof (CvCPairState);
            _methods["CvcStageStartedPackUpdated"] = typeof (LootBag);
            // Both referral notifications carry UserReferralProgramInfo, so one handler type can
            // serve both keys.
            _methods["CompletedReferralProgramsNumberChanged"] = typeof (UserReferralProgramInfo);
            // This is the last table entry. Each key added here needs a Subscribe* method with the
            // same string and cast for callers to receive the notification in typed form.
            _methods["MyReferralCodeInputNumberChanged"] = typeof (UserReferralProgramInfo);
        }

        /// <summary>
        /// Every Subscribe* method follows this shape. The lifetime is passed unchanged to
        /// ListenerBase.Subscribe, and the typed callback is wrapped in an Action over object so
        /// that all notifications can share one untyped registration path keyed by name.
        /// </summary>
        public void SubscribeBuildingChanged(Lifetime lifetime, Action<BuildingChangedNotification> notificationCallback)
        {
            // The lambda runs only when a notification is delivered, so the cast happens then, not
            // at subscription time. If the delivered object is not a BuildingChangedNotification,
            // the cast throws InvalidCastException inside the callback invocation rather than
            // here.
            Subscribe("BuildingChanged", lifetime, obj => notificationCallback((BuildingChangedNotification) obj));
        }

        public void SubscribeInventoryChanged(Lifetime lifetime, Action<InventoryItems> notificationCallback)
        {
            // The key must equal the "InventoryChanged" entry in CreateMethodTable exactly. With a
            // different spelling the Subscribe call still succeeds, but Call would use the table
            // key, which does not match it.
            Subscribe("InventoryChanged", lifetime, obj => notificationCallback((InventoryItems) obj));
        }

        public void SubscribeEquipmentInventoryChanged(Lifetime lifetime, Action<EquipmentInventoryDelta> notificationCallback)
        {
            Subscribe("EquipmentInventoryChanged", lifetime, obj => notificationCallback((EquipmentInventoryDelta) obj));
        }

        public void SubscribeBoostChanged(Lifetime lifetime, Action<ExtendedBoostList> notificationCallback)
        {
            Subscribe("BoostChanged", lifetime, obj => notificationCallback((ExtendedBoostList) obj));
        }

        public void SubscribeInventoryDelta(Lifetime lifetime, Action<InventoryDeltaNotification> notificationCallback)
        {
            // InventoryDelta and InventoryChanged are separate keys with different payload types.
            // A caller wanting both views of inventory must subscribe to each one.
            Subscribe("InventoryDelta", lifetime, obj => notificationCallback((InventoryDeltaNotification) obj));
        }

        public void SubscribeCustomPrizeChestStateChanged(Lifetime lifetime, Action<CustomPrizeChestStateChangedNotification> notificationCallback)
        {
            Subscribe("CustomPrizeChestStateChanged", lifetime, obj => notificationCallback((CustomPrizeChestStateChangedNotification) obj));
        }

        public void SubscribeUserNameChanged(Lifetime lifetime, Action<UserNameChangedNotification> notificationCallback)
        {
            Subscribe("UserNameChanged", lifetime, obj => notificationCallback((UserNameChangedNotification) obj));
        }

        public void SubscribeCityNameChanged(Lifetime lifetime, Action<CityNameChangedNotification> notificationCallback)
        {
            Subscribe("CityNameChanged", lifetime, obj => notificationCallback((CityNameChangedNotification) obj));
        }

        public void SubscribeMarchStatusChanged(Lifetime lifetime, Action<MarchInfo> notificationCallback)
        {
            Subscribe("MarchStatusChanged", lifetime, obj => notificationCallback((MarchInfo) obj));
        }

        public void SubscribeTimerAdded(Lifetime lifetime, Action<TimerInfo> notificationCallback)
        {
            // TimerAdded and TimerUpdated use the same TimerInfo payload but are registered under
            // different keys. A handler interested in both must be registered twice, once per key.
            Subscribe("TimerAdded", lifetime, obj => notificationCallback((TimerInfo) obj));
        }

        public void SubscribeTimerUpdated(Lifetime lifetime, Action<TimerInfo> notificationCallback)
        {
            Subscribe("TimerUpdated", lifetime, obj => notificationCallback((TimerInfo) obj));
        }

        public void SubscribeTimerFinished(Lifetime lifetime, Action<TimerId> notificationCallback)
        {
            // For example, Process("TimerFinished", data) finds typeof(TimerId), deserializes data
            // into a TimerId and calls Call("TimerFinished", it). This wrapper then casts the
            // object back to TimerId before invoking the callback.
            Subscribe("TimerFinished", lifetime, obj => notificationCallback((TimerId) obj));
        }

        public void SubscribeCityArmyChanged(Lifetime lifetime, Action<CityArmyChangedNotification> notificationCallback)
        {
            Subscribe("CityArmyChanged", lifetime, obj => notificationCallback((CityArmyChangedNotification) obj));
        }

        public void SubscribeResearchChanged(Lifetime lifetime, Action<ResearchChangedNotification> notificationCallback)
        {
            Subscribe("ResearchChanged", lifetime, obj => notificationCallback((ResearchChangedNotification) obj));
        }

        public void SubscribeHeroChanged(Lifetime lifetime, Action<HeroInfo> notificationCallback)
        {
            Subscribe("HeroChanged", lifetime, obj => notificationCallback((HeroInfo) obj));
        }

        public void SubscribeHeroLevelChanged(Lifetime lifetime, Action<HeroLevelInfo> notificationCallback)
        {
            Subscribe("HeroLevelChanged", lifetime, obj => notificationCallback((HeroLevelInfo) obj));
        }

        public void SubscribeHeroTalentMastered(Lifetime lifetime, Action<HeroTalentWithLevel> notificationCallback)
        {
            Subscribe("HeroTalentMastered", lifetime, obj => notificationCallback((HeroTalentWithLevel) obj));
        }

        public void SubscribeDailyQuestStatusChanged(Lifetime lifetime, Action<DailyQuestInfo> notificationCallback)
        {
            Subscribe("DailyQuestStatusChanged", lifetime, obj => notificationCallback((DailyQuestInfo) obj));
        }

        public void SubscribeDailyQuestsRefreshed(Lifetime lifetime, Action<DailyQuestContainer> notificationCallback)
        {
            Subscribe("DailyQuestsRefreshed", lifetime, obj => notificationCallback((DailyQuestContainer) obj));
        }

        public void SubscribeSuggestedQuestCompleted(Lifetime lifetime, Action<SuggestedQuestCompletedNotification> notificationCallback)
        {
            Subscribe("SuggestedQuestCompleted", lifetime, obj => notificationCallback((SuggestedQuestCompletedNotification) obj));
        }

        public void SubscribeSuggestedQuestCountChanged(Lifetime lifetime, Action<SuggestedQuestCountChangedNotification> notificationCallback)
        {
            Subscribe("SuggestedQuestCountChanged", lifetime, obj => notificationCallback((SuggestedQuestCountChangedNotification) obj));
        }

        public void SubscribeKingdomEventBoostChanged(Lifetime lifetime, Action<KimgdomEventBoostList> notificationCallback)
        {
            // The callback type is KimgdomEventBoostList, the type registered for
            // "KingdomEventBoostChanged", so the cast agrees with the table entry.
            Subscribe("KingdomEventBoostChanged", lifetime, obj => notificationCallback((KimgdomEventBoostList) obj));
        }

        public void SubscribeMyLadderPointsChanged(Lifetime lifetime, Action<MyLadderPointsChangedNotification> notificationCallback)
        {
            Subscribe("MyLadderPointsChanged", lifetime, obj => notificationCallback((MyLadderPointsChangedNotification) obj));
        }

        public void SubscribeCalendarStateUpdated(Lifetime lifetime, Action<CalendarStateUpdatedNotification> notificationCallback)
        {
            Subscribe("CalendarStateUpdated", lifetime, obj => notificationCallback((CalendarStateUpdatedNotification) obj));
        }

        public void SubscribeGemFuseQueueChanged(Lifetime lifetime, Action<GemFuseQueueChangeNotification> notificationCallback)
        {
            Subscribe("GemFuseQueueChanged", lifetime, obj => notificationCallback((GemFuseQueueChangeNotification) obj));
        }

        public void SubscribeCraftQueueChanged(Lifetime lifetime, Action<CraftQueueChangeNotification> notificationCallback)
        {
            Subscribe("CraftQueueChanged", lifetime, obj => notificationCallback((CraftQueueChangeNotification) obj));
        }

        public void SubscribeLokiChestChanged(Lifetime lifetime, Action<LokiChestState> notificationCallback)
        {
            Subscribe("LokiChestChanged", lifetime, obj => notificationCallback((LokiChestState) obj));
        }

        public void SubscribeDailyChestChanged(Lifetime lifetime, Action<DailyChestState> notificationCallback)
        {
            Subscribe("DailyChestChanged", lifetime, obj => notificationCallback((DailyChestState) obj));
        }

        public void SubscribeDailyBonusReady(Lifetime lifetime, Action<DailyBonusesData> notificationCallback)
        {
            Subscribe("DailyBonusReady", lifetime, obj => notificationCallback((DailyBonusesData) obj));
        }

        public void SubscribeVipChanged(Lifetime lifetime, Action<VipStatus> notificationCallback)
        {
            Subscribe("VipChanged", lifetime, obj => notificationCallback((VipStatus) obj));
        }

        public void SubscribeReportAcquired(Lifetime lifetime, Action<ReportAcquiredNotification> notificationCallback)
        {
            Subscribe("ReportAcquired", lifetime, obj => notificationCallback((ReportAcquiredNotification) obj));
        }

        public void SubscribeReportsCountUpdated(Lifetime lifetime, Action<ReportStats> notificationCallback)
        {
            Subscribe("ReportsCountUpdated", lifetime, obj => notificationCallback((ReportStats) obj));
        }

        public void SubscribeKingdomCellChanged(Lifetime lifetime, Action<KingomCellWithLocation> notificationCallback)
        {
            Subscribe("KingdomCellChanged", lifetime, obj => notificationCallback((KingomCellWithLocation) obj));
        }

        public void SubscribeKingdomMapInvalidated(Lifetime lifetime, Action<Void> notificationCallback)
        {
            // The callback receives a Void instance. It signals only that the map notification
            // arrived; no map data comes with it.
            Subscribe("KingdomMapInvalidated", lifetime, obj => notificationCallback((Void) obj));
        }

        public void SubscribeMarchAppeared(Lifetime lifetime, Action<MarchVisualData> notificationCallback)
        {
            Subscribe("MarchAppeared", lifetime, obj => notificationCallback((MarchVisualData) obj));
        }

        public void SubscribeMarchDisappeared(Lifetime lifetime, Action<MarchId> notificationCallback)
        {
            // The callback gets only a MarchId, unlike SubscribeMarchAppeared and
            // SubscribeMarchUpdated, which deliver MarchVisualData.
            Subscribe("MarchDisappeared", lifetime, obj => notificationCallback((MarchId) obj));
        }

        public void SubscribeMarchUpdated(Lifetime lifetime, Action<MarchVisualData> notificationCallback)
        {
            Subscribe("MarchUpdated", lifetime, obj => notificationCallback((MarchVisualData) obj));
        }

        public void SubscribeReceivedReinforcementUpdated(Lifetime lifetime, Action<ReinforcementNotification> notificationCallback)
        {
            Subscribe("ReceivedReinforcementUpdated", lifetime, obj => notificationCallback((ReinforcementNotification) obj));
        }

        public void SubscribeAllReinforcementsUpdated(Lifetime lifetime, Action<Void> notificationCallback)
        {
            // This is another Void notification. A handler would have to fetch reinforcement state
            // by other means, because the payload holds no data.
            Subscribe("AllReinforcementsUpdated", lifetime, obj => notificationCallback((Void) obj));
        }

        public void SubscribeAllianceRankChanged(Lifetime lifetime, Action<AllianceMemberStatusNotification> notificationCallback)
        {
            Subscribe("AllianceRankChanged", lifetime, obj => notificationCallback((AllianceMemberStatusNotification) obj));
        }

        public void SubscribeMyAllianceInfoUpdated(Lifetime lifetime, Action<MyAllianceInfoUpdatedNotification> notificationCallback)
        {
            Subscribe("MyAllianceInfoUpdated", lifetime, obj => notificationCallback((MyAllianceInfoUpdatedNotification) obj));
        }

        public void SubscribeKingdomChatMessageReceived(Lifetime lifetime, Action<ChatMessageEntry> notificationCallback)
        {
            // The payload type is the same as for alliance chat. The key passed here is what
            // restricts delivery to kingdom chat messages.
            Subscribe("KingdomChatMessageReceived", lifetime, obj => notificationCallback((ChatMessageEntry) obj));
        }

        public void SubscribeAllianceChatMessageReceived(Lifetime lifetime, Action<ChatMessageEntry> notificationCallback)
        {
            Subscribe("AllianceChatMessageReceived", lifetime, obj => notificationCallback((ChatMessageEntry) obj));
        }

        public void SubscribePrivateMailReceived(Lifetime lifetime, Action<PrivateMailNotification> notificationCallback)
        {
            Subscribe("PrivateMailReceived", lifetime, obj => notificationCallback((PrivateMailNotification) obj));
        }

        public void SubscribeBoosterStateChanged(Lifetime lifetime, Action<ActiveBoosterCardData> notificationCallback)
        {
            Subscribe("BoosterStateChanged", lifetime, obj => notificationCallback((ActiveBoosterCardData) obj));
        }

        public void SubscribeNewsReceived(Lifetime lifetime, Action<Void> notificationCallback)
        {
            // NewsReceived delivers Void, so the callback learns only that the event occurred.
            Subscribe("NewsReceived", lifetime, obj => notificationCallback((Void) obj));
        }

        public void SubscribeSubmissionRequestSent(Lifetime lifetime, Action<AllianceId> notificationCallback)
        {
            // The payload is an AllianceId alone, the only data this notification supplies to the
            // callback.
            Subscribe("SubmissionRequestSent", lifetime, obj => notificationCallback((AllianceId) obj));
        }

        public void SubscribeNumberOfAvailableHelpsChanged(Lifetime lifetime, Action<NumberOfAllianceHelpChangedNotification> notificationCallback)
        {
            Subscribe("NumberOfAvailableHelpsChanged", lifetime, obj => notificationCallback((NumberOfAllianceHelpChangedNotification) obj));
        }

        public void SubscribeMyAllianceHelpChanged(Lifetime lifetime, Action<MyAllianceHelpEntry> notificationCallback)
        {
            Subscribe("MyAllianceHelpChanged", lifetime, obj => notificationCallback((MyAllianceHelpEntry) obj));
        }

        public void SubscribeHelpReceived(Lifetime lifetime, Action<HelpReceivedNotification> notificationCallback)
        {
            Subscribe("HelpReceived", lifetime, obj => notificationCallback((HelpReceivedNotification) obj));
        }

        public void SubscribeAllianceWallChanged(Lifetime lifetime, Action<AllianceMessageWallChangedNotification> notificationCallback)
        {
            Subscribe("AllianceWallChanged", lifetime, obj => notificationCallback((AllianceMessageWallChangedNotification) obj));
        }

        public void SubscribeIncomingAttackChanged(Lifetime lifetime, Action<IncomingAttackNotification> notificationCallback)
        {
            Subscribe("IncomingAttackChanged", lifetime, obj => notificationCallback((IncomingAttackNotification) obj));
        }

        public void SubscribeJointAttackStateChanged(Lifetime lifetime, Action<JointAttackStateChangedNotification> notificationCallback)
        {
            Subscribe("JointAttackStateChanged", lifetime, obj => notificationCallback((JointAttackStateChangedNotification) obj));
        }

        public void SubscribeNumberOfAllianceInvitesAndSubmissionsChanged(Lifetime lifetime, Action<AmountOfAllianceInvitesChangedNotification> notificationCallback)
        {
            Subscribe("NumberOfAllianceInvitesAndSubmissionsChanged", lifetime, obj => notificationCallback((AmountOfAllianceInvitesChangedNotification) obj));
        }

        public void SubscribeNumberOfUserInvitesAndSubmissionsChanged(Lifetime lifetime, Action<UserSubmissionNumberTips> notificationCallback)
        {
            Subscribe("NumberOfUserInvitesAndSubmissionsChanged", lifetime, obj => notificationCallback((UserSubmissionNumberTips) obj));
        }

        public void SubscribeBankOffersUpdated(Lifetime lifetime, Action<BankOffers> notificationCallback)
        {
            // BankOffersUpdated is one of four keys sharing BankOffers. Subscribing here does not
            // deliver the daily, gold bundle or triggered offer notifications.
            Subscribe("BankOffersUpdated", lifetime, obj => notificationCallback((BankOffers) obj));
        }

        public void SubscribeDailyOffersUpdated(Lifetime lifetime, Action<BankOffers> notificationCallback)
        {
            // DailyOffersUpdated carries the same BankOffers payload as BankOffersUpdated, under
            // its own key.
            Subscribe("DailyOffersUpdated", lifetime, obj => notificationCallback((BankOffers) obj));
        }

        public void SubscribeGoldBundleOffersUpdated(Lifetime lifetime, Action<BankOffers> notificationCallback)
        {
            // GoldBundleOffersUpdated carries the same BankOffers payload, under its own key.
            Subscribe("GoldBundleOffersUpdated", lifetime, obj => notificationCallback((BankOffers) obj));
        }

        public void SubscribeTriggeredOffersUpdated(Lifetime lifetime, Action<BankOffers> notificationCallback)
        {
            // TriggeredOffersUpdated carries the same BankOffers payload, under its own key.
            Subscribe("TriggeredOffersUpdated", lifetime, obj => notificationCallback((BankOffers) obj));
        }

        public void SubscribeNotifyServerMaintenance(Lifetime lifetime, Action<ServerMaintenanceInfo> notificationCallback)
        {
            // NotifyServerMaintenance carries ServerMaintenanceInfo. AddMaintenanceNotification is
            // a separate key with its own MaintenanceNotification payload.
            Subscribe("NotifyServerMaintenance", lifetime, obj => notificationCallback((ServerMaintenanceInfo) obj));
        }

        public void SubscribeCompensationAppeared(Lifetime lifetime, Action<AddCompensationNotification> notificationCallback)
        {
            Subscribe("CompensationAppeared", lifetime, obj => notificationCallback((AddCompensationNotification) obj));
        }

        public void SubscribeCompensationCanceled(Lifetime lifetime, Action<CancelCompensationNotification> notificationCallback)
        {
            Subscribe("CompensationCanceled", lifetime, obj => notificationCallback((CancelCompensationNotification) obj));
        }

        public void SubscribeSocialIdChanged(Lifetime lifetime, Action<SocialIdList> notificationCallback)
        {
            Subscribe("SocialIdChanged", lifetime, obj => notificationCallback((SocialIdList) obj));
        }

        public void SubscribeFBSocialAccessTokenAvailable(Lifetime lifetime, Action<FBAccessTokenAvailable> notificationCallback)
        {
            // The key keeps its "FB" prefix as written. It must match the table entry character
            // for character.
            Subscribe("FBSocialAccessTokenAvailable", lifetime, obj => notificationCallback((FBAccessTokenAvailable) obj));
        }

        public void SubscribePrestigePointsAmountChangedNotification(Lifetime lifetime, Action<PrestigePoints> notificationCallback)
        {
            // The method name repeats the full key, including its "Notification" suffix, so the
            // string literal and the method name stay in step.
            Subscribe("PrestigePointsAmountChangedNotification", lifetime, obj => notificationCallback((PrestigePoints) obj));
        }

        public void SubscribeAllianceShopItemsQuantityChangedNotification(Lifetime lifetime, Action<AllianceShopItem> notificationCallback)
        {
            Subscribe("AllianceShopItemsQuantityChangedNotification", lifetime, obj => notificationCallback((AllianceShopItem) obj));
        }

        public void SubscribeLoyaltyPointsEarnedForAllyHelpNotification(Lifetime lifetime, Action<DailyHelpLoyaltyPoints> notificationCallback)
        {
            Subscribe("LoyaltyPointsEarnedForAllyHelpNotification", lifetime, obj => notificationCallback((DailyHelpLoyaltyPoints) obj));
        }

        public void SubscribeCvcUserInfoUpdated(Lifetime lifetime, Action<CvcUserInfo> notificationCallback)
        {
            Subscribe("CvcUserInfoUpdated", lifetime, obj => notificationCallback((CvcUserInfo) obj));
        }

        public void SubscribeAllianceHallConvoyUpdated(Lifetime lifetime, Action<AllianceHallConvoyUpdatedNotification> notificationCallback)
        {
            Subscribe("AllianceHallConvoyUpdated", lifetime, obj => notificationCallback((AllianceHallConvoyUpdatedNotification) obj));
        }

        public void SubscribeAllianceHallCaptured(Lifetime lifetime, Action<AllianceHallCapturedNotification> notificationCallback)
        {
            Subscribe("AllianceHallCaptured", lifetime, obj => notificationCallback((AllianceHallCapturedNotification) obj));
        }

        public void SubscribeAllianceHallTaxChanged(Lifetime lifetime, Action<AllianceHallTaxChangedNotification> notificationCallback)
        {
            Subscribe("AllianceHallTaxChanged", lifetime, obj => notificationCallback((AllianceHallTaxChangedNotification) obj));
        }

        public void SubscribeAllianceHallResourceStorageChanged(Lifetime lifetime, Action<AllianceHallResourcesChangedNotification> notificationCallback)
        {
            Subscribe("AllianceHallResourceStorageChanged", lifetime, obj => notificationCallback((AllianceHallResourcesChangedNotification) obj));
        }

        public void SubscribeAllianceHallsStateChanged(Lifetime lifetime, Action<AllianceHallsStateChangedNotification> notificationCallback)
        {
            Subscribe("AllianceHallsStateChanged", lifetime, obj => notificationCallback((AllianceHallsStateChangedNotification) obj));
        }

        public void SubscribeAllianceHallTaxChangeAvailable(Lifetime lifetime, Action<AllianceHallTaxChangeAvailableNotification> notificationCallback)
        {
            Subscribe("AllianceHallTaxChangeAvailable", lifetime, obj => notificationCallback((AllianceHallTaxChangeAvailableNotification) obj));
        }

        public void SubscribeAllianceHallReinforcementsChanged(Lifetime lifetime, Action<AllianceHallReinforcementsChangedNotification> notificationCallback)
        {
            Subscribe("AllianceHallReinforcementsChanged", lifetime, obj => notificationCallback((AllianceHallReinforcementsChangedNotification) obj));
        }

        public void SubscribeCampaignUpdated(Lifetime lifetime, Action<CampaignUpdatedNotification> notificationCallback)
        {
            Subscribe("CampaignUpdated", lifetime, obj => notificationCallback((CampaignUpdatedNotification) obj));
        }

        public void SubscribeSatelliteUpdated(Lifetime lifetime, Action<RpcSatelliteData> notificationCallback)
        {
            Subscribe("SatelliteUpdated", lifetime, obj => notificationCallback((RpcSatelliteData) obj));
        }

        public void SubscribeFreeShieldActivationTicksChanged(Lifetime lifetime, Action<FreeShieldActivationTicksChangedNotification> notificationCallback)
        {
            Subscribe("FreeShieldActivationTicksChanged", lifetime, obj => notificationCallback((FreeShieldActivationTicksChangedNotification) obj));
        }

        public void SubscribeGachaChestStateUpdated(Lifetime lifetime, Action<GachaChestDataUpdatedNotification> notificationCallback)
        {
            Subscribe("GachaChestStateUpdated", lifetime, obj => notificationCallback((GachaChestDataUpdatedNotification) obj));
        }

        public void SubscribeGachaChestAvailableToClaim(Lifetime lifetime, Action<GachaChestAvailableLootState> notificationCallback)
        {
            Subscribe("GachaChestAvailableToClaim", lifetime, obj => notificationCallback((GachaChestAvailableLootState) obj));
        }

        public void SubscribeChatStatusChanged(Lifetime lifetime, Action<ChatStatusChangedInfo> notificationCallback)
        {
            Subscribe("ChatStatusChanged", lifetime, obj => notificationCallback((ChatStatusChangedInfo) obj));
        }

        public void SubscribeChatUserRemovedAllMessagesNotification(Lifetime lifetime, Action<ChatStatusChangedInfo> notificationCallback)
        {
            // ChatUserRemovedAllMessagesNotification shares ChatStatusChangedInfo with
            // ChatStatusChanged but is a separate key, so each needs its own subscription.
            Subscribe("ChatUserRemovedAllMessagesNotification", lifetime, obj => notificationCallback((ChatStatusChangedInfo) obj));
        }

        public void SubscribeYouBannedFromChat(Lifetime lifetime, Action<ChatStatus> notificationCallback)
        {
            // YouBannedFromChat casts to ChatStatus, not ChatStatusChangedInfo, matching its own
            // table entry.
            Subscribe("YouBannedFromChat", lifetime, obj => notificationCallback((ChatStatus) obj));
        }

        public void SubscribeAddMaintenanceNotification(Lifetime lifetime, Action<MaintenanceNotification> notificationCallback)
        {
            Subscribe("AddMaintenanceNotification", lifetime, obj => notificationCallback((MaintenanceNotification) obj));
        }

        public void SubscribeMigrationToKingdomCompletedNotification(Lifetime lifetime, Action<MigrateToKingdomResult> notificationCallback)
        {
            Subscribe("MigrationToKingdomCompletedNotification", lifetime, obj => notificationCallback((MigrateToKingdomResult) obj));
        }

        public void SubscribeDorberoAnalyticsEvent(Lifetime lifetime, Action<DorbeRoAnalyticsMsg> notificationCallback)
        {
            // The key spelling "DorberoAnalyticsEvent" and the type name DorbeRoAnalyticsMsg
            // differ in case. Only the key string has to match the table, and it does.
            Subscribe("DorberoAnalyticsEvent", lifetime, obj => notificationCallback((DorbeRoAnalyticsMsg) obj));
        }

        public void SubscribeGenericClientAnalyticEventNotification(Lifetime lifetime, Action<GenericClientAnalyticEvent> notificationCallback)
        {
            Subscribe("GenericClientAnalyticEventNotification", lifetime, obj => notificationCallback((GenericClientAnalyticEvent) obj));
        }

        public void SubscribeBankLevelResetTimeUpdatedNotification(Lifetime lifetime, Action<BankResetInfo> notificationCallback)
        {
            Subscribe("BankLevelResetTimeUpdatedNotification", lifetime, obj => notificationCallback((BankResetInfo) obj));
        }

        public void SubscribeMigrationCompleted(Lifetime lifetime, Action<Void> notificationCallback)
        {
            // MigrationCompleted is a Void notification. MigrationToKingdomCompletedNotification
            // is a separate key that carries a MigrateToKingdomResult.
            Subscribe("MigrationCompleted", lifetime, obj => notificationCallback((Void) obj));
        }

        public void SubscribeCvCStarterPackReadyToClaimNotification(Lifetime lifetime, Action<BoolAck> notificationCallback)
        {
            // The callback receives a BoolAck. Whatever flag it holds comes from the deserialized
            // payload, not from this method.
            Subscribe("CvCStarterPackReadyToClaimNotification", lifetime, obj => notificationCallback((BoolAck) obj));
        }

        public void SubscribeCvCCatogirizedAlliancePairStateNotification(Lifetime lifetime, Action<CvCPairState> notificationCallback)
        {
            // The key keeps the spelling "CvCCatogirizedAlliancePairStateNotification", identical
            // to the table. Changing the spelling in only one place would stop this subscription
            // from matching Process.
            Subscribe("CvCCatogirizedAlliancePairStateNotification", lifetime, obj => notificationCallback((CvCPairState) obj));
        }

        public void SubscribeCvcStageStartedPackUpdated(Lifetime lifetime, Action<LootBag> notificationCallback)
        {
            // The payload is a LootBag, the type registered for "CvcStageStartedPackUpdated". Note
            // that this key and CvCStarterPackReadyToClaimNotification differ in the case of "Cvc"
            // versus "CvC".
            Subscribe("CvcStageStartedPackUpdated", lifetime, obj => notificationCallback((LootBag) obj));
        }

        public void SubscribeCompletedReferralProgramsNumberChanged(Lifetime lifetime, Action<UserReferralProgramInfo> notificationCallback)
        {
            // CompletedReferralProgramsNumberChanged and MyReferralCodeInputNumberChanged both
            // deliver UserReferralProgramInfo, so one handler method can serve both registrations.
            Subscribe("CompletedReferralProgramsNumberChanged", lifetime, obj => notificationCallback((UserReferralProgramInfo) obj));
        }

        public void SubscribeMyReferralCodeInputNumberChanged(Lifetime lifetime, Action<UserReferralProgramInfo> notificationCallback)
        {
            // This is the last typed helper. Together with the one above, it means both referral
            // notifications reach callers as UserReferralProgramInfo.
            Subscribe("MyReferralCodeInputNumberChanged", lifetime, obj => notificationCallback((UserReferralProgramInfo) obj));
        }

        /// <summary>
        /// Entry point for an incoming notification, given its name and raw data. The name selects
        /// the target type, and the data is deserialized and then dispatched under that same name.
        /// For example, Process("VipChanged", data) resolves to VipStatus, builds a VipStatus from
        /// data and calls Call("VipChanged", result).
        /// </summary>
        public void Process(string methodName, object data)
        {
            // Receives the payload type from the table lookup. It is assigned only when
            // TryGetValue succeeds.
            Type dataType;
            // An unknown name makes TryGetValue return false, and the method returns without
            // deserializing or calling anything, so unrecognized notifications are dropped without
            // an exception. A null methodName makes Dictionary.TryGetValue throw
            // ArgumentNullException before any lookup.
            if (_methods.TryGetValue(methodName, out dataType))
            {
    			// Deserialization comes before dispatch so that subscribers receive an object of
    			// the registered type. Any exception from Deserialize leaves the method before
    			// Call, and no subscriber sees that notification.
    			object notification = Deserialize(dataType, data);
                // The same methodName used for the lookup is the key passed to Call. It therefore
                // has to match the string the Subscribe* wrapper registered with, whose lambda
                // casts the deserialized object back to the type found here.
                Call(methodName, notification);
            }
        }
    }
}
