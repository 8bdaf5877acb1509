/*
 * Holds the signed-in player's client-side state and routes server data into it. The constructor
 * eagerly creates one manager per game area, all tied to the given lifetime; only the map manager
 * is built lazily, on first read of MapManager. Load is the single entry point for server data: it
 * stores the user info, installs a shared requirements checker, binds server push notifications to
 * manager handlers, seeds most managers from the full snapshot and queues some for deferred
 * initialization, then sets the initialized flag and fires the initialization signal. Ending the
 * constructor's lifetime clears that flag.
 */
using System;
using DG.Tweening;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using Flibustiers.Client.Assets.Map;
using Flibustiers.Client.Assets.System.Core.GameLogic;
using Flibustiers.Client.System.Core.Extensions;
using Map;
using Map.Managers;
using Map.Objects;
using BelneVo.Flibustiers.Client.Assets.System.Scripts.Core;
using BelneVo.Flibustiers.Client.Assets.System.Scripts.Core.Managers;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.RequirementsSystem;
using BelneVo.Flibustiers.Common.ResourceSystem;
using UnityEngine;

namespace Flibustiers.Client.Assets.System.Core
{
	public class PlayerState
	{
		/// <summary>
		/// Fired once, at the very end of Load, after every manager has been seeded; listeners
		/// attach through SubscribeOnStateInitialized.
		/// </summary>
		Utils.Signal _onStateInitialized;
	    
		/// <summary>
		/// True only after Load has completed, and reset to false when the constructor's lifetime
		/// ends.
		/// </summary>
		bool _initialized;

		/// <summary>
		/// Receives the managers that SetState queues for deferred initialization, after all
		/// snapshot data has been applied.
		/// </summary>
		ScheduleInitializeManager _scheduleInitializer;
		/// <summary>
		/// Null until Load; afterwards the user-name and city-name notifications overwrite fields
		/// on this same object.
		/// </summary>
		UserInfoCropped _startUserInfo;

		/// <summary>
		/// Seeded from the snapshot in SetState and also writable through HaveSurvey; a later Load
		/// overwrites any value set from outside.
		/// </summary>
		bool _surveyStatus;
		/// <summary>
		/// Copied from the snapshot and never changed afterwards by this class.
		/// </summary>
		bool _shouldMigrateToKingdom;

		ClientCityManager _cityManager;
	    UserArmyManager _userArmy;
		ClientResearchManager _researchLab;
		ClientHeroSkillsManager _heroSkills;
		ClientHeroManager _hero;
		ClientQuestsManager _questsManager;
		ClientInventory _inventory;
		ClientEquipment _equipment;
		ClientBoostsBag _boostsBag;
		ClientDailyQuestsManager _dailyQuests;
		ClientChestManager _chestManager;
		ClientNotificationManager _notificationManager;
		ClientVipStatusManager _vipStatusManager;
		ReportsManager _reportsManager;
		ClientCraftQueue _craftQueue;
		EventsCalendarManager _eventsCalendarManager;
		ClientGemFuseQueue _gemFuseQueue;
		ClientChatManager _chatManager;
		AlliancesManager _alliancesManager;
		ClientBoostersManager _boostersManager;
		SocialManager _socialManager;
		ScreenshotManager _screenshotManager;
		ClientJointAttackManager _jointAttackManager;
		ReinforcementManager _reinforcementManager;
		BankOffersManager _bankOffersManager;
		/// <summary>
		/// Left null by the constructor and created on first read of the MapManager property.
		/// </summary>
		MapManager _mapManager;
		KingdomsMapManager _kingdomsMapManager;
		ClientAllianceHallManager _allianceHallManager;
		CampaignManager _campaignManager;
		CityButtonsManager _cityButtonsManager;
		ClientFreeShieldManager _freeShieldManager;
		ClientGachaChestManager _gachaChestManager;
		ClientChatModerationManager _moderationManager;
		ServerMaintenanceManager _serverMaintenanceManager;
		MailContactsManager _mailContactsManager;
		ClientAllianceShopManager _allianceShopManager;
		DorberoAnalyticsManager _dorberoAnalyticsManager;
		ClientCompensationManager _compensationManager;
		ClientWatchtowerNavigationManager _watchtowerManager;
		ClientClanWarsManager _cvcManager;
		ClientReferralCodesManager _referralManager;
		/// <summary>
		/// Copied from the snapshot in SetState; nothing else in this class writes it.
		/// </summary>
		KingdId _lastKnownKingdomId;
		
		/// <summary>
		/// Every manager except the map manager is created here and shares the caller's lifetime.
		/// No server data exists yet, so the managers start empty until Load seeds them.
		/// </summary>
		public PlayerState(Lifetime lifetime)
		{ 
            // Registered before anything else so that the end of this lifetime marks the state as
            // uninitialized again.
            lifetime.AddAction(delegate() { _initialized = false; });
			_onStateInitialized = new Utils.Signal(lifetime);
			_scheduleInitializer = new ScheduleInitializeManager(lifetime);

			_boostsBag = new ClientBoostsBag(lifetime);
            _cityManager = new ClientCityManager(lifetime);
			_userArmy = new UserArmyManager(lifetime);
            _questsManager = new ClientQuestsManager(lifetime);
            _researchLab = new ClientResearchManager(lifetime);
            _hero = new ClientHeroManager(lifetime);
            _heroSkills = new ClientHeroSkillsManager(lifetime);
			_equipment = new ClientEquipment(lifetime);
            _inventory = new ClientInventory(lifetime);
			_dailyQuests = new ClientDailyQuestsManager(lifetime);
			_chestManager = new ClientChestManager(lifetime);
			_notificationManager = new ClientNotificationManager(lifetime);
			_vipStatusManager = new ClientVipStatusManager(lifetime);
			_reportsManager = new ReportsManager(lifetime);
			_craftQueue = new ClientCraftQueue(lifetime);
			_eventsCalendarManager = new EventsCalendarManager(lifetime);
			_gemFuseQueue = new ClientGemFuseQueue(lifetime);
			_chatManager = new ClientChatManager(lifetime);
			_alliancesManager = new AlliancesManager(lifetime);
			_socialManager = new SocialManager(lifetime);
			_screenshotManager = new ScreenshotManager(lifetime);
		    _boostersManager = new ClientBoostersManager(lifetime);
		    _jointAttackManager = new ClientJointAttackManager(lifetime);
		    _reinforcementManager = new ReinforcementManager(lifetime);
		    _bankOffersManager = new BankOffersManager(lifetime);
		    _allianceHallManager = new ClientAllianceHallManager(lifetime);
		    _campaignManager = new CampaignManager(lifetime);
		    _cityButtonsManager = new CityButtonsManager(lifetime);
		    _freeShieldManager = new ClientFreeShieldManager(lifetime);
		    _gachaChestManager = new ClientGachaChestManager(lifetime);
		    _moderationManager = new ClientChatModerationManager(lifetime);
		    _serverMaintenanceManager = new ServerMaintenanceManager(lifetime);
		    _mailContactsManager = new MailContactsManager(lifetime);
		    _kingdomsMapManager = new KingdomsMapManager(lifetime);
		    _allianceShopManager = new ClientAllianceShopManager(lifetime);
		    _dorberoAnalyticsManager = new DorberoAnalyticsManager(lifetime);
		    _compensationManager = new ClientCompensationManager(lifetime);
		    _watchtowerManager = new ClientWatchtowerNavigationManager(lifetime);
		    _cvcManager = new ClientClanWarsManager(lifetime);
		    _referralManager = new ClientReferralCodesManager(lifetime);
		}
        
		public bool Initialized { get { return _initialized; }}

		public ClientWatchtowerNavigationManager WatchtowerNavigationManager => _watchtowerManager;

		public ScheduleInitializeManager ScheduleInitializeManager => _scheduleInitializer;

		public ClientHeroSkillsManager HeroSkills { get { return _heroSkills; } }
        public ClientHeroManager Hero { get { return _hero; } }
        public ClientInventory Inventory { get { return _inventory; } }
		public ClientEquipment Equipment { get { return _equipment; } }
		public ClientBoostsBag BoostsBag { get { return _boostsBag; } }

        public ClientCityManager City { get { return _cityManager; } }
		public UserArmyManager UserArmy { get { return _userArmy; } }
		/// <summary>
		/// Lazy creation: the first read builds the manager with a new GarvoBexContextProvider.
		/// SubscribeServerNotifications reads this property, so the map manager always exists by
		/// the time SetState runs.
		/// </summary>
		public MapManager MapManager { get { return _mapManager ?? (_mapManager = new MapManager(new GarvoBexContextProvider())); } }
       
		public KingdomsMapManager KingdomsMapManager => _kingdomsMapManager;

		public ClientResearchManager ResearchLab { get { return _researchLab; } }
        public ClientQuestsManager Quests { get { return _questsManager; } }
		public ClientBoostersManager Boosters { get { return _boostersManager; } }
		public ClientDailyQuestsManager DailyQuests { get { return _dailyQuests; }}
		public ClientChestManager ChestManager { get{ return _chestManager; } }
		public ClientNotificationManager NotificationManager { get{ return _notificationManager; } }
		public ClientVipStatusManager VipStatusManager { get{ return _vipStatusManager; } }
		
		public ClientCraftQueue CraftQueue { get{ return _craftQueue; } }
		public ReportsManager ReportsManager { get{ return _reportsManager; } }
		public EventsCalendarManager EventsCalendarManager { get { return _eventsCalendarManager; } }
		public ClientGemFuseQueue GemFuseQueue { get{ return _gemFuseQueue; } }
		public ClientChatManager ChatManager { get { return _chatManager; } }
		public AlliancesManager AlliancesManager { get { return _alliancesManager; } }
		public SocialManager SocialManager { get { return _socialManager; } }
		public ScreenshotManager ScreenshotManager { get { return _screenshotManager; } }
		public ClientJointAttackManager JointAttackManager { get { return _jointAttackManager; } }
		public ReinforcementManager ReinforcementManager { get { return _reinforcementManager; } }
		public BankOffersManager BankOffersManager { get{ return _bankOffersManager; } }
		public ClientAllianceHallManager AllianceHallManager => _allianceHallManager;
		public CampaignManager CampaignManager => _campaignManager;
		public CityButtonsManager CityButtonsManager => _cityButtonsManager;
		public ClientFreeShieldManager FreeShieldManager => _freeShieldManager;
		public ClientGachaChestManager GachaChestManager => _gachaChestManager;
		public ClientChatModerationManager ModerationManager => _moderationManager;
		public ServerMaintenanceManager ServerMaintenanceManager => _serverMaintenanceManager;
		public ClientCompensationManager CompensationManager => _compensationManager;
		public ClientClanWarsManager ClanWarsManager => _cvcManager;
		
		public MailContactsManager MailContactsManager => _mailContactsManager;
		public ClientAllianceShopManager AllianceShop => _allianceShopManager;
		public DorberoAnalyticsManager DorberoAnalytics => _dorberoAnalyticsManager;
		public ClientReferralCodesManager ReferralManager => _referralManager;

		public bool ShouldMigrateToKingdom => _shouldMigrateToKingdom;
		public KingdId LastKnownKingdomId => _lastKnownKingdomId;
		public UserInfoCropped StartUserInfo { get { return _startUserInfo; } }
		
		/// <summary>
		/// A plain flag with no side effects; SetState assigns the backing field directly from the
		/// snapshot.
		/// </summary>
		public bool HaveSurvey { 
			get
			{
				return _surveyStatus;
			}
			set
			{
				_surveyStatus = value;
			}
		}
		
		/// <summary>
		/// Returns false for a null id; otherwise compares the Id values, not the object
		/// references. It reads _startUserInfo, so calling it before Load fails.
		/// </summary>
		public bool IsPlayer(UserId userId) { return userId != null && userId.Id == _startUserInfo.UserId.Id; }
		
		/// <summary>
		/// Reads the current name, which the user-name notification keeps up to date, and passes it
		/// through RemoveEndSymbol. It needs Load to have run.
		/// </summary>
		public string PlayerName { get { return _startUserInfo.UserName.RemoveEndSymbol(); } }

		/// <summary>
		/// Casts the avatar enum value to its integer form; like the other user-info readers, it
		/// needs Load to have run.
		/// </summary>
		public int AvatarId { get { return (int)_startUserInfo.UserAvatarInfo.Avatar; } }

        /// <summary>
        /// The subscription is bound to the caller's lifetime, not to the lifetime this state was
        /// built with.
        /// </summary>
        public void SubscribeOnStateInitialized(Lifetime lifetime, Action listener)
        {
            _onStateInitialized.Subscribe(lifetime, listener);
        }
        
        /// <summary>
        /// This class updates only the name and city name in _startUserInfo, so the rank it returns
        /// is the value from Load unless other code changes that object.
        /// </summary>
        public AllianceMemberRank AllianceRank { get => _startUserInfo.Rank; }
		
		/// <summary>
		/// The order of steps matters. The user info is stored first because later steps read it.
		/// Notification handlers are bound before the snapshot is applied. The inventory is
		/// initialized only after its items are seeded. The flag and the signal come last, so
		/// listeners see a fully populated state.
		/// </summary>
		public void Load(UserFullState state)
		{
			_startUserInfo = state.UserInfo;
			// Installed globally on Game.Internal and replaced on every Load. It is handed the
			// manager instances while they are still empty; SetState fills those same objects just
			// below.
			Game.Internal.RequirementsManager = new RequirementsManager(_inventory, _cityManager, _userArmy, _researchLab, 
				Game.Data, _boostsBag, _heroSkills);
			
			SubscribeServerNotifications();

			// Stores the user id as a string under the SettingsHelper key, overwriting the value
			// from any earlier session.
			PlayerPrefs.SetString(SettingsHelper.UserIdParamKey,state.UserInfo.UserId.Id.ToString());
			SetState(state);
			// Runs after SetState has given the inventory its item list.
			_inventory.Init();

			// Set before Fire, so any listener that checks Initialized sees true.
			_initialized = true; 
			_onStateInitialized.Fire();
		}

		/// <summary>
		/// Uses Game.Lifetime rather than the constructor's lifetime, so these subscriptions live
		/// as long as the game lifetime. Most handlers are method groups bound to the manager
		/// instances that exist at this moment.
		/// </summary>
		void SubscribeServerNotifications()
		{
			var listener = Game.Rpc.Notifications;
			var lifetime = Game.Lifetime;

            // Records the maintenance error before restarting, so the restarted game can read
            // LastError.
            listener.SubscribeNotifyServerMaintenance(lifetime, delegate (ServerMaintenanceInfo info)
            {
                Game.Root.LastError = ErrorMessageId.ServerMaintenance;
                Game.Root.RestartGame();
            });
			// Forwards the cell id, building and change action unchanged to the city manager.
			listener.SubscribeBuildingChanged(lifetime, delegate(BuildingChangedNotification notification)
			{ _cityManager.SetCell(notification.CellId, notification.Building, notification.Action); });

            // Timer finish, update and add are forwarded straight to the global timer registry
            // that SetState seeds.
            listener.SubscribeTimerFinished(lifetime, Game.Timers.RemoveTimer);
            listener.SubscribeTimerUpdated(lifetime, Game.Timers.UpdateTimer);
            listener.SubscribeTimerAdded(lifetime, Game.Timers.AddTimer);

            listener.SubscribeCityArmyChanged(lifetime, _userArmy.ArmyChanged);

            listener.SubscribeCraftQueueChanged(lifetime, _craftQueue.ApplyChange);
			listener.SubscribeResearchChanged(lifetime, _researchLab.ResearchItemChange);
			listener.SubscribeHeroChanged(lifetime, _hero.HeroChange);
            listener.SubscribeHeroLevelChanged(lifetime, _hero.HeroLevelChanged);
            listener.SubscribeSuggestedQuestCompleted(lifetime, _questsManager.OnSuggestedQuestCompleted);
            listener.SubscribeSuggestedQuestCountChanged(lifetime, _questsManager.OnSuggestedQuestCountChanged);
			listener.SubscribeInventoryChanged(lifetime, _inventory.ApplyChange);
			listener.SubscribeEquipmentInventoryChanged(lifetime, _equipment.ApplyChange);
			listener.SubscribeBoostChanged(lifetime, _boostsBag.ApplyChange);
			listener.SubscribeHeroTalentMastered(lifetime, _heroSkills.ApplyTalent);
			listener.SubscribeDailyQuestStatusChanged(lifetime, _dailyQuests.QuestStatusChanged);
			listener.SubscribeDailyQuestsRefreshed(lifetime, _dailyQuests.QuestsListRefreshed);
			listener.SubscribeLokiChestChanged(lifetime, _chestManager.ScoutChestChanged);
			listener.SubscribeDailyBonusReady(lifetime, _gachaChestManager.OnDailyBonusesChanged);
			listener.SubscribeVipChanged(lifetime, _vipStatusManager.VipStatusChanged);
			listener.SubscribeReportAcquired(lifetime, _reportsManager.ReportAcquired);
			listener.SubscribeCalendarStateUpdated(lifetime, _eventsCalendarManager.OnEventsCalendarChanged);
			listener.SubscribeGemFuseQueueChanged(lifetime, _gemFuseQueue.ApplyChange);
			listener.SubscribeAllianceChatMessageReceived(lifetime, _chatManager.AllinaceChatChangedNotification);
			listener.SubscribeKingdomChatMessageReceived(lifetime, _chatManager.KingdomChatChangedNotification);
			listener.SubscribePrivateMailReceived(lifetime,_mailContactsManager.PrivateMessageChanged);
			// The same alliance-rank notification is also subscribed further down for the joint
			// attack manager, so both managers receive each rank change.
			listener.SubscribeAllianceRankChanged(lifetime, _alliancesManager.AllianceMemberRankChanged);
			listener.SubscribeSubmissionRequestSent(lifetime, _alliancesManager.OnSentSubmissionRequestsChanged);
			
			listener.SubscribeNumberOfAvailableHelpsChanged(lifetime,_alliancesManager.OnNumberOfHelpChanged);
			listener.SubscribeMyAllianceHelpChanged(lifetime,_alliancesManager.OnMyHeplChanged);
			listener.SubscribeMyAllianceInfoUpdated(lifetime,_alliancesManager.OnMyAllianceInfoChanged);
			
			listener.SubscribeNumberOfAllianceInvitesAndSubmissionsChanged(lifetime,_alliancesManager.NumberOfAllianceInvitesChanged);
			listener.SubscribeNumberOfUserInvitesAndSubmissionsChanged(lifetime, _alliancesManager.NumberOfUserInvitesChanged);
			listener.SubscribeBoosterStateChanged(lifetime, _boostersManager.ApplyBoosterStateChanged);
			
			listener.SubscribeJointAttackStateChanged(lifetime, _jointAttackManager.JointAttackStateChanged);
			listener.SubscribeAllianceRankChanged(lifetime, _jointAttackManager.AllianceMemberRankChanged);
			listener.SubscribeReportsCountUpdated(lifetime, _reportsManager.UnreadReportsCountChanged);

			listener.SubscribeReceivedReinforcementUpdated(lifetime, _reinforcementManager.OnStationedReinforcementsUpdated);
			listener.SubscribeAllReinforcementsUpdated(lifetime, _reinforcementManager.OnAllReinforcementsUdated);
			
			// The bank offer notifications call the same setters that SetState uses for the
			// snapshot, so snapshot and live updates go through one path per offer type.
			listener.SubscribeBankOffersUpdated(lifetime, _bankOffersManager.SetOffers);
			listener.SubscribeBankLevelResetTimeUpdatedNotification(lifetime, _bankOffersManager.SetBankResetInfo);
			listener.SubscribeDailyOffersUpdated(lifetime, _bankOffersManager.SetDailyOffers);
			listener.SubscribeGoldBundleOffersUpdated(lifetime, _bankOffersManager.SetCrystalsOffers);
			listener.SubscribeTriggeredOffersUpdated(lifetime, _bankOffersManager.UpdateTriggeredOffers);

			listener.SubscribeSocialIdChanged(lifetime, _socialManager.SocialIdChanged);
			listener.SubscribeFBSocialAccessTokenAvailable(lifetime, _socialManager.OnFBTokenAvailable);
			
			listener.SubscribeAllianceHallCaptured(lifetime, _allianceHallManager.OnAllianceHallCaptured);
			listener.SubscribeAllianceHallConvoyUpdated(lifetime, _allianceHallManager.OnAllianceHallConvoyUpdated);
			listener.SubscribeAllianceHallTaxChanged(lifetime, _allianceHallManager.OnAllianceHallTaxChanged);
			listener.SubscribeAllianceHallTaxChangeAvailable(lifetime, _allianceHallManager.OnAHTaxChangeAvailable);
			listener.SubscribeAllianceHallResourceStorageChanged(lifetime, _allianceHallManager.OnAllianceHallResourcesChanged);
			listener.SubscribeAllianceHallsStateChanged(lifetime, _allianceHallManager.OnAHStateChanged);
			listener.SubscribeAllianceHallReinforcementsChanged(lifetime, _allianceHallManager.OnAHReinforcementsChanged);

			listener.SubscribeCampaignUpdated(lifetime, _campaignManager.OnCampaignActChanged);
			listener.SubscribeFreeShieldActivationTicksChanged(lifetime, _freeShieldManager.OnFreeShieldStateChanged);
			listener.SubscribeGachaChestAvailableToClaim(lifetime, _gachaChestManager.OnGachaChastAvailableToClaim);
			listener.SubscribeGachaChestStateUpdated(lifetime, _gachaChestManager.OnGachaStateUpdated);
			listener.SubscribeChatStatusChanged(lifetime, _moderationManager.OnSomeUserBannedInChat);
			listener.SubscribeYouBannedFromChat(lifetime, _moderationManager.OnChatStatusChanged);
			
			listener.SubscribeAllianceShopItemsQuantityChangedNotification(lifetime, _allianceShopManager.OnAllianceShopItemsQuantityChanged);
			listener.SubscribeLoyaltyPointsEarnedForAllyHelpNotification(lifetime, _allianceShopManager.OnPointsEarnedForHelp);
			
			listener.SubscribeAddMaintenanceNotification(lifetime, _serverMaintenanceManager.ListenStateChanged);
			// Custom prize changes reuse the setter that SetState calls for the snapshot's custom
			// prizes.
			listener.SubscribeCustomPrizeChestStateChanged(lifetime, _chestManager.SetCustomPrize);
			
			
			listener.SubscribeCompensationAppeared(lifetime, _compensationManager.OnCompensationAppear);
			listener.SubscribeCompensationCanceled(lifetime, _compensationManager.OnCompensationCanceled);

			// Migration completion is handled by the kingdoms map manager, which SetState also
			// seeds with the last migration time.
			listener.SubscribeMigrationToKingdomCompletedNotification(lifetime,
				_kingdomsMapManager.OnMigrationToKingdomCompletedNotification);
			listener.SubscribeChatUserRemovedAllMessagesNotification(lifetime, _moderationManager.RemoveUserMessages);

			listener.SubscribeCvcStageStartedPackUpdated(lifetime, _cvcManager.StarterPackUpdated);
			listener.SubscribeCvcUserInfoUpdated(lifetime, _cvcManager.CvCUserInfoUpdated);
			listener.SubscribeMigrationCompleted(lifetime, _cvcManager.OnCvCMigrationComplete);
			listener.SubscribeCvCCatogirizedAlliancePairStateNotification(lifetime, _cvcManager.OnAllianceCompetitionStateChanges);

			// Both referral count notifications feed the same handler that SetState calls with the
			// snapshot's referral info.
			listener.SubscribeCompletedReferralProgramsNumberChanged(lifetime, _referralManager.SetReferralInfo);
			listener.SubscribeMyReferralCodeInputNumberChanged(lifetime, _referralManager.SetReferralInfo);
			
			// Both lambdas write into _startUserInfo, so PlayerName and any other reader of
			// StartUserInfo see the new names without a reload.
			listener.SubscribeUserNameChanged(lifetime,
				(UserNameChangedNotification userName) => { _startUserInfo.UserName = userName.NewName; });
			listener.SubscribeCityNameChanged(lifetime,
				(CityNameChangedNotification cityName) => { _startUserInfo.CityName = cityName.NewName; });

			// These lambdas resolve MapManager.Context.CurrentKingdom each time a notification
			// arrives, so they act on whatever kingdom is current at that moment.
			listener.SubscribeMarchAppeared(lifetime,
				(MarchVisualData march) => { MapManager.Context.CurrentKingdom.AddMarch(march); });
			listener.SubscribeMarchDisappeared(lifetime,
				(MarchId march) => { MapManager.Context.CurrentKingdom.RemoveMarch(march); });
			listener.SubscribeMarchUpdated(lifetime,
				(MarchVisualData march) => { MapManager.Context.CurrentKingdom.UpdateMarche(march); });
			// Cell updates for kingdoms not loaded in the context are dropped. For a loaded
			// kingdom the id and location are cast to map types, and the cell is updated with the
			// flag set to true.
			listener.SubscribeKingdomCellChanged(lifetime, (KingomCellWithLocation cell) =>
			{
				var context = MapManager.Context;
				if (context.IsLoaded((KingdomId) cell.KingdomId))
				{
					var kingdom = context.GetKingdom((KingdomId) cell.KingdomId);
					kingdom.UpdateCell((Point) cell.Location, cell.Object, true);
				}
			});
			// The payload carries no data; any such notification invalidates the context's
			// kingdom.
			listener.SubscribeKingdomMapInvalidated(lifetime, (BelneVo.Flibustiers.Common.Api.Void voiddata) =>
			{
				var context = MapManager.Context;
				context.InvalidateKingdom();
			});
			listener.SubscribeIncomingAttackChanged(lifetime,
				(IncomingAttackNotification data) => { MapManager.Context.IncomingAttack.Update(data); });
			// Unlike the lambdas above, this method group is evaluated once, now, so it stays
			// bound to the UserMarches object that exists at subscription time.
			listener.SubscribeMarchStatusChanged(lifetime, MapManager.Context.UserMarches.Update);
			listener.SubscribeDorberoAnalyticsEvent(lifetime, _dorberoAnalyticsManager.OnServerAnalyticsEvent);
			listener.SubscribeGenericClientAnalyticEventNotification(lifetime, _dorberoAnalyticsManager.OnGenericAnalyticsEvent);

			// The notification manager receives the listener itself, after all other subscriptions
			// are in place.
			_notificationManager.Init(listener);
		}

		/// <summary>
		/// Copies each section of the snapshot into its manager, then queues the managers that need
		/// deferred initialization. It runs after the notification handlers are bound.
		/// </summary>
		void SetState(UserFullState state)
		{
            _surveyStatus = state.HaveSurvey;
			_shouldMigrateToKingdom = state.ShouldMigrateToKingdom;
			_lastKnownKingdomId = state.LastKnownKingdomId;
			// Timers are seeded first, before the managers whose state is applied below.
			Game.Timers.SetState(state.Timers);
			_boostsBag.SetState(state.Boosts);
            _cityManager.SetState(state.Buildings);
			// The alliance manager gets its info, sent submission requests, registered helps and
			// both notification counts from separate snapshot fields.
			_alliancesManager.SetState(state.UserInfo.AllianceInfo, state.SentSubmissionRequests);
			_alliancesManager.SetMyHelpList(state.MyRegisteredHelps);
			_alliancesManager.SetNotificationsCount(state.AllianceNumberTips);
			_alliancesManager.SetSubmitionsCount(state.SubmissionNumberTips);
			 
			_allianceShopManager.SetState(state.AlliancePrestigePoints);
			_jointAttackManager.SetState(state.AllianceNumberTips);
			_userArmy.SetState(state.UserArmy);
			_researchLab.SetState(state.Researches);
			_hero.SetState(state.Hero);
			_freeShieldManager.SetLastFreeShieldActivation(state.LastFreeShieldActivation);
			// The map context is initialized with the home kingdom and city location before the
			// snapshot's marches are applied to it.
			MapManager.Context.Initialize((KingdomId)state.MyKingdom, state.CityLocation);
			MapManager.Context.UserMarches.Update(state.Marches);
			// The inventory receives only the item list; Load calls its Init afterwards.
			_inventory.SetState(state.Inventory.Items);
			_equipment.SetState(state.EquipmentInventory.EquipmentItem);
			_gachaChestManager.SetLastFreeGachaActivationTicks(state.NextDailyBonusTicks);
			_gachaChestManager.SetCanCheckinGachaChest(state.CanCheckIn);
			_gachaChestManager.SetUnclaimedGachaLoot(state.CurrentUnclaimedGachaLoot);
			_gachaChestManager.SetCurrentGachaSpin(state.CurrentDailyBonusDay);
			_moderationManager.SetChatStatusState(state.ChatStatus);
			// Talents use UpdateFromSnapshot rather than SetState, the same manager that handles
			// live talent notifications.
			_heroSkills.UpdateFromSnapshot(state.Talents);
            _chestManager.SetScoutChestState(state.LokiChestState);
            _chestManager.SetMaintenanceState(state.MaintenancePrizeUtcEnd);
            _chestManager.SetCustomPrize(state.CustomPrizes);
			_vipStatusManager.SetState(state.VipStatus);
			_reportsManager.SetState(state.ReportStats);
			_gemFuseQueue.SetState(state.GemFuseQueue);
			_craftQueue.SetState(state.CraftQueue);
			_boostersManager.SetState(state.ActiveBoosters);
			// Quests receive both the current suggested quest and the completed count in one call.
			_questsManager.SetQuestsState(state.CurrentSuggestedQuest, state.NumberOfCompletedQuests);
			// Tutorial progress is seeded here, before the progress check a few lines below reads
			// it.
			Game.TutorialManager.SetState(state.TutorialProgress);
			_serverMaintenanceManager.SetState(state.MaintenanceNotification);
			_bankOffersManager.SetDailyOffers(state.DailyOffers);
			_bankOffersManager.SetCrystalsOffers(state.GoldOffers);
			_bankOffersManager.SetOffers(state.Offers);
			_bankOffersManager.SetTriggeredOffers(state.TriggeredOffers);
			// The reset time from the snapshot goes through SetCustomBankResetInfo, while the live
			// notification uses SetBankResetInfo.
			_bankOffersManager.SetCustomBankResetInfo(state.BankLevelResetTime);
			// The special-offer icon flag is assigned directly to a property rather than through a
			// setter method.
			_bankOffersManager.ShowDailyBonusButton = state.DisplaySpecialOfferIcon;
			_compensationManager.SetState(state.CompensationDataList);
			 
			_cvcManager.SetCvCUserState(state.CvcInfo);
			_referralManager.SetReferralInfo(state.ReferralProgramInfo);

			_kingdomsMapManager.SetLastMigrationUTCTicks(state.LastMovedToDifferentKingdomUTCTicks);
			
			// Uses the tutorial progress just seeded above. The push notification singleton is
			// read only when progress is 100 or more.
			if (Game.TutorialManager.TutorialProgress.Progress >= 100)
			{
				var pushInstance = PushNotificationsManager.Instance;
			}

			// Queued only after every SetState call above, so queued managers can rely on the
			// seeded data. The queue receives them in the order listed.
			_scheduleInitializer.AddToInitializeQueue(_campaignManager);
			_scheduleInitializer.AddToInitializeQueue(_watchtowerManager);
			_scheduleInitializer.AddToInitializeQueue(_cityButtonsManager);
			_scheduleInitializer.AddToInitializeQueue(_gachaChestManager);
			_scheduleInitializer.AddToInitializeQueue(_compensationManager);
			_scheduleInitializer.AddToInitializeQueue(_dailyQuests);
			_scheduleInitializer.AddToInitializeQueue(_chestManager);
			_scheduleInitializer.AddToInitializeQueue(_moderationManager);
			_scheduleInitializer.AddToInitializeQueue(_chatManager);
			_scheduleInitializer.AddToInitializeQueue(_mailContactsManager);
			_scheduleInitializer.AddToInitializeQueue(_questsManager);
			_scheduleInitializer.AddToInitializeQueue(_socialManager);
			_scheduleInitializer.AddToInitializeQueue(_eventsCalendarManager);
			_scheduleInitializer.AddToInitializeQueue(_reinforcementManager);
			// These two entries come from the map context, which was initialized earlier in this
			// method.
			_scheduleInitializer.AddToInitializeQueue(MapManager.Context.IncomingAttack);
			_scheduleInitializer.AddToInitializeQueue(MapManager.Context.UserAllianceHall);
			_scheduleInitializer.AddToInitializeQueue(_allianceHallManager);
			_scheduleInitializer.AddToInitializeQueue(_serverMaintenanceManager);
			_scheduleInitializer.AddToInitializeQueue(_cvcManager);
		}
	}
}
