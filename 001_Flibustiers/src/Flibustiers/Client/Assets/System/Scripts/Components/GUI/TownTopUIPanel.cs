/*
 * Runs the top bar of the town and map screens as a Unity UI controller. Its bindable properties
 * compute their values from live game state on every read, covering hero level, XP, energy, quest
 * counts, chests, offers, events and boosts. The event handlers store nothing; they only raise
 * property-changed notifications by name, so those strings must match the property names exactly.
 * Start prepares binding and then calls Init, which defines a lifetime under the game's lifetime,
 * builds the quest flag helper, subscribes to many state managers and finishes with a full rebind.
 * OnDestroy terminates that lifetime. The public Open methods are click targets that open windows
 * or tabs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Core.Extensions;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs;
using Flibustiers.Client.Assets.System.Scripts.Components.State;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts;
using Flibustiers.Client.System.Scripts.Components.GUI.Tabs;
using I2.Loc;
using BelneVo.Flibustiers.Client.Api;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.Utils;
using UnityEngine;
using UnityEngine.UI;
using Utils;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
	public class TownTopUIPanel : UIController
	{
		/// <summary>
		/// Animation states shared by the daily chest and the maintenance chest. None means there
		/// is nothing to claim, Idle means the chest waits to be opened, and Opening covers the
		/// delay before the maintenance chest popup.
		/// </summary>
		public enum DailyChestAnimationState
		{
			None,
			Idle,
			Opening
		}

		/// <summary>
		/// OpenActiveQuest casts these values to an int and uses it as the Quests window tab index,
		/// so Campaign opens tab 0 and SuggestedQuest opens tab 1.
		/// </summary>
		public enum QuestType
		{
			Campaign,
			SuggestedQuest
		}

		[SerializeField]
		private Image _heroExperienceProgressBarImage;

		public int LastQuestTabIndex { get; set; }

		/// <summary>
		/// Used only by LastQuest, to choose at random between the suggested quest text and the
		/// campaign task text.
		/// </summary>
		private readonly global::System.Random _random = new global::System.Random();

		/// <summary>
		/// Fraction of a full circle that the hero progress arcs cover. Init sets it to the arc
		/// length divided by 360, so it is 180/360 = 0.5 on PC and 150/360 ≈ 0.4167 elsewhere. It
		/// stays 0 until Init runs, so HalfXpProgress and HalfEnergyProgress read 0 before then.
		/// </summary>
		private float HeroProgressBarPercent;

		private float HeroProgressBarAcrLength;

		/// <summary>
		/// Written as a side effect of the LastQuest getter and read by CurrentQuestActive and
		/// OpenActiveQuest. Its value therefore reflects whichever text LastQuest returned most
		/// recently.
		/// </summary>
		private QuestType _activeQuestType;

		private DailyChestAnimationState _chestState;

		private DailyChestAnimationState _chestStateBeforeOpen;

		/// <summary>
		/// Starts at None as the enum default. OpenMaintenanceChest sets it to Opening, and the
		/// coroutine's fallback branch or ResetMaintenanceChest sets it back to Idle.
		/// </summary>
		private DailyChestAnimationState _maintenancechestState;

		/// <summary>
		/// Created in Init, so it is null before Init runs. Unity calls OnEnable before Start,
		/// which is why the handlers check it for null.
		/// </summary>
		private TownTopQuestFlag _flagPanel;

		/// <summary>
		/// Position in GetCalendarEventsList, advanced every 15 seconds by UpdateEventIconIndex.
		/// EventIcon returns null whenever this index falls outside the list.
		/// </summary>
		private int eventIconIndex;

		[Binding.Bindable]
		private string HeroLevel => Game.State.Hero.HeroInfo.Level.ToString();

		[Binding.Bindable]
		private float XpProgress => Game.State.Inventory.XpProgress;

		/// <summary>
		/// Scales XP progress down to the arc fraction and caps it there. For example, progress 0.6
		/// on PC gives min(0.3, 0.5) = 0.3, and any progress above 1 stays at 0.5.
		/// </summary>
		[Binding.Bindable]
		private float HalfXpProgress => Mathf.Min(Game.State.Inventory.XpProgress * HeroProgressBarPercent, HeroProgressBarPercent);

		[Binding.Bindable]
		private AsyncSprite Avatar => IconPreloader.LoadHeroAvatar(Game.State.Hero.HeroInfo);

		[Binding.Bindable]
		private float EnergyProgress => Game.State.Inventory.EnergyFillProgress;

		[Binding.Bindable]
		private float HalfEnergyProgress => Mathf.Min(Game.State.Inventory.EnergyFillProgress * HeroProgressBarPercent, HeroProgressBarPercent);

		/// <summary>
		/// Recovery time is computed against the current boosted maximum energy, so a change in the
		/// energy boost changes the countdown.
		/// </summary>
		[Binding.Bindable]
		private string EnergyRemainTimeText => Game.State.Hero.EnergyRecoveryTime(Game.State.BoostsBag.GetCurrentValue(BoostKind.HeroEnergyMaxValue)).ToTimerStr();

		/// <summary>
		/// The timer is shown only while some recovery time remains, meaning more than 0 minutes.
		/// </summary>
		[Binding.Bindable]
		private bool ShowEnergyRemainTimer => Game.State.Hero.EnergyRecoveryTime(Game.State.BoostsBag.GetCurrentValue(BoostKind.HeroEnergyMaxValue)).TotalMinutes > 0.0;

		[Binding.Bindable]
		private Color HeroAvatarColor
		{
			get
			{
				// A marching hero gets a half-transparent avatar; at any other time the avatar is
				// fully opaque white.
				if (!Game.State.Hero.InMarch)
				{
					return Color.white;
				}
				return Color.white.WithAlpha(0.5f);
			}
		}

		[Binding.Bindable]
		private string Influence => Game.State.Inventory.Influence.Count.ToCommaString();

		[Binding.Bindable]
		private string CountTotalDailyQuests => Game.State.DailyQuests.TotalCountQuests.ToString();

		[Binding.Bindable]
		private string CountFinishedDailyQuests => Game.State.DailyQuests.TotalCountCompletedQuests.ToString();

		[Binding.Bindable]
		private bool ShowCountTotalDailyQuests => Game.State.DailyQuests.TotalCountQuests > 0;

		[Binding.Bindable]
		private bool ShowCountFinishedDailyQuests => Game.State.DailyQuests.TotalCountCompletedQuests > 0;

		[Binding.Bindable]
		private string TimerDailyQuests => Game.State.DailyQuests.ActiveTimer;

		[Binding.Bindable]
		private bool IsMap => Game.Manager.CurrentState == GameState.Kingdom;

		/// <summary>
		/// The campaign's completed count is always included. Outside the tutorial, completed
		/// regular quests and completed daily quests are added as well. For example, 2 campaign + 3
		/// regular + 1 daily gives 6 outside the tutorial but only 2 during it.
		/// </summary>
		private int FinishedQuestsNumber
		{
			get
			{
				int finishedCount = Game.State.CampaignManager.GetCompletedQuestsCount();
				if (!Game.State.CampaignManager.IsTutorialEnabled())
				{
					finishedCount += Game.State.Quests.CompletedQuestsCount;
					finishedCount += Game.State.DailyQuests.TotalCountCompletedQuests;
				}
				return finishedCount;
			}
		}

		/// <summary>
		/// Campaign tasks, plus daily quests when the tutorial is off. Regular quests are not part
		/// of this total, although FinishedQuestsNumber counts their completions.
		/// </summary>
		[Binding.Bindable]
		private int CountQuestsNumber
		{
			get
			{
				int questCount = Game.State.CampaignManager.GetAllTasksCount();
				if (!Game.State.CampaignManager.IsTutorialEnabled())
				{
					questCount += Game.State.DailyQuests.TotalCountQuests;
				}
				return questCount;
			}
		}

		[Binding.Bindable]
		private string CountQuests => CountQuestsNumber.ToString();

		[Binding.Bindable]
		private string CountFinishedQuests => FinishedQuestsNumber.ToString();

		[Binding.Bindable]
		private bool ShowCountQuests => CountQuestsNumber > 0;

		[Binding.Bindable]
		private bool ShowCountFinishedQuests => FinishedQuestsNumber > 0;

		[Binding.Bindable]
		private bool ShowQuestFlag => _flagPanel != null && _flagPanel.ShowQuestFlag;

		[Binding.Bindable]
		private AsyncSprite RecommendedQuestIcon => (Game.State.Quests.RecommendedQuest == null) ? null : IconPreloader.LoadIcon(Game.State.Quests.RecommendedQuest);

		/// <summary>
		/// Starts from the recommended quest's name, with spaces made non-breaking, or from an
		/// empty string, and marks the type as SuggestedQuest. The campaign path is tried when the
		/// roll is even, when the name is empty, or during the tutorial. The roll is 0 to 8, so 5
		/// of its 9 values are even. That path needs a current act that is not yet Rewarded. It
		/// takes the act's short task, or the first active quest's task if the short task is empty.
		/// The campaign text replaces the name only when it is non-empty, or during the tutorial,
		/// where it may even be empty. Every read can therefore switch the text between the two
		/// sources.
		/// </summary>
		[Binding.Bindable]
		private string LastQuest
		{
			get
			{
				string text = ((Game.State.Quests.RecommendedQuest != null) ? Game.State.Quests.RecommendedQuest.GetLocalizedName().ToNoBreakSpaces() : string.Empty);
				_activeQuestType = QuestType.SuggestedQuest;
				int roll = _random.Next(0, 9);
				if (roll % 2 == 0 || text.IsNullOrEmpty() || Game.State.CampaignManager.IsTutorialEnabled())
				{
					if (Game.State.CampaignManager.CurrentAct != null && Game.State.CampaignManager.CurrentAct.Status != CampaignItemStatus.Rewarded)
					{
						string campaignTask = Game.State.CampaignManager.CurrentAct.GetShortTask();
						if (campaignTask.IsNullOrEmpty() && Game.State.CampaignManager.CurrentAct.ActiveQuests.Count > 0)
						{
							campaignTask = Enumerable.First(Game.State.CampaignManager.CurrentAct.ActiveQuests).GetTask();
						}
						if (!campaignTask.IsNullOrEmpty() || Game.State.CampaignManager.IsTutorialEnabled())
						{
							text = campaignTask;
							_activeQuestType = QuestType.Campaign;
						}
					}
				}
				// The getter has just changed _activeQuestType, so bound views of
				// CurrentQuestActive are told to re-read it.
				RaisePropertyChanged("CurrentQuestActive");
				return text;
			}
		}

		[Binding.Bindable(ReturnType = typeof(QuestType))]
		private Enum CurrentQuestActive => _activeQuestType;

		[Binding.Bindable]
		private bool ShowDefaultQuestIcon => RecommendedQuestIcon == null;

		/// <summary>
		/// False when the manager state or the current act is missing. It is true only for the
		/// Completed status, not for Rewarded.
		/// </summary>
		[Binding.Bindable]
		private bool IsActCompleted
		{
			get
			{
				if (Game.State.CampaignManager.State != null && Game.State.CampaignManager.CurrentAct != null)
				{
					return Game.State.CampaignManager.CurrentAct.Status == CampaignItemStatus.Completed;
				}
				return false;
			}
		}

		[Binding.Bindable]
		private string DailyChestTimer => Game.State.GachaChestManager.TimeToNewFreeChest;

		[Binding.Bindable]
		private bool DailyChestTimerIsVisible => !string.IsNullOrEmpty(Game.State.GachaChestManager.TimeToNewFreeChest);

		[Binding.Bindable]
		private bool DailyChestIsVisible => true;

		/// <summary>
		/// Reading this runs CheckDailyChestState first, so a read can move the state to Idle
		/// before returning it.
		/// </summary>
		[Binding.Bindable(ReturnType = typeof(DailyChestAnimationState))]
		public Enum DailyChestState
		{
			get
			{
				CheckDailyChestState();
				return _chestState;
			}
		}

		[Binding.Bindable]
		public bool DailyChestCanClame => false;

		[Binding.Bindable]
		private bool HaveSurvey => Game.State.HaveSurvey;

		/// <summary>
		/// True only when the special offers list is non-empty and its first entry is not null.
		/// </summary>
		[Binding.Bindable]
		public bool SpecialOffer
		{
			get
			{
				List<BankOffer> specialOffers = Game.State.BankOffersManager.GetSpecialOffers();
				if (specialOffers.Count != 0)
				{
					return specialOffers.FirstOrDefault() != null;
				}
				return false;
			}
		}

		[Binding.Bindable]
		private bool ShowDailyBonus => Game.State.ChestManager.CanCheckInToday;

		[Binding.Bindable]
		private bool ShowMaintenanceChest => Game.State.ChestManager.IsMaintenanceChestAvailable();

		[Binding.Bindable(ReturnType = typeof(DailyChestAnimationState))]
		public Enum MaintenanceChestState => _maintenancechestState;

		[Binding.Bindable]
		private bool ShowEventsTimer { get; set; }

		[Binding.Bindable]
		private string TimerEventsText => Game.State.EventsCalendarManager.GetMinTimer().ToTimerStr();

		/// <summary>
		/// Picks the entry at eventIconIndex from the combined list of events and ladders. The icon
		/// comes from the kingdom event's boost kind, the boss ladder's monster kind string, or the
		/// hero ladder's goal kind. Any other kind yields null.
		/// </summary>
		[Binding.Bindable]
		private AsyncSprite EventIcon
		{
			get
			{
				List<CalendarItemData> calendarEventsList = GetCalendarEventsList();
				if (calendarEventsList == null || eventIconIndex >= calendarEventsList.Count)
				{
					return null;
				}
				AsyncSprite result = null;
				switch (calendarEventsList[eventIconIndex].Kind)
				{
				case CalendarEventKind.KingdomEvent:
					result = IconPreloader.LoadEventIcon(calendarEventsList[eventIconIndex].KingdomEventDerscriptor.Boost.Kind);
					break;
				case CalendarEventKind.BossLadder:
					result = IconPreloader.LoadEventMonsterIcon(Game.Data.GetMonsterKindStr(calendarEventsList[eventIconIndex].MonsterKindId));
					break;
				case CalendarEventKind.HeroLadder:
					result = IconPreloader.LoadEventIcon(calendarEventsList[eventIconIndex].LadderId.DescriptorId.GoalKind);
					break;
				}
				return result;
			}
		}

		/// <summary>
		/// An end time of 0 means the first offer has no timer. A missing first offer is treated
		/// the same way.
		/// </summary>
		[Binding.Bindable]
		private bool IsSpecialOfferTimerIsOn
		{
			get
			{
				List<BankOffer> specialOffers = Game.State.BankOffersManager.GetSpecialOffers();
				bool hasFirstOffer = specialOffers.Count != 0 && specialOffers.FirstOrDefault() != null;
				long firstOfferEndTimeUtc = (hasFirstOffer ? Enumerable.First(specialOffers).EndTimeUtc : 0);
				return firstOfferEndTimeUtc != 0;
			}
		}

		/// <summary>
		/// EndTimeUtc is read as DateTime ticks. When the first offer's end is at or before now,
		/// the manager is asked to refresh all offers. The returned text still comes from the list
		/// fetched at the start of this getter.
		/// </summary>
		[Binding.Bindable]
		private string SpecialOfferTimer
		{
			get
			{
				List<BankOffer> specialOffers = Game.State.BankOffersManager.GetSpecialOffers();
				bool hasFirstOffer = specialOffers.Count != 0 && specialOffers.FirstOrDefault() != null;
				if (hasFirstOffer && new DateTime(Enumerable.First(specialOffers).EndTimeUtc, DateTimeKind.Utc).ToLocalTime() <= DateTimeOffset.UtcNow)
				{
					Game.State.BankOffersManager.UpdateAllOffers();
				}
				return hasFirstOffer ? Enumerable.First(specialOffers).EndTimeUtc.ToLocalUtcTimeString() : string.Empty;
			}
		}

		[Binding.Bindable]
		private bool ShowVipTimer => Game.State.VipStatusManager.VipStatusIsActive;

		[Binding.Bindable]
		private string VipTimer => Game.State.VipStatusManager.VipTimer;

		[Binding.Bindable]
		private bool ShowNews => Game.State.SocialManager.GetUnreadNews().Any();

		[Binding.Bindable]
		private string NewsCount => Game.State.SocialManager.GetUnreadNews().Count.ToString();

		[Binding.Bindable]
		private bool ShowCampaignChanges => Game.State.CampaignManager.GetCompletedQuestsCount() > 0;

		[Binding.Bindable]
		private string CampaignChangesCount => Game.State.CampaignManager.GetCompletedQuestsCount().ToString();

		[Binding.Bindable]
		private bool ShowAllianceHallIcon
		{
			get
			{
				CalendarItemData shieldEvent = Game.State.EventsCalendarManager.GetShieldEvent();
				if (shieldEvent == null)
				{
					return false;
				}
				// Remaining time is the finish value minus the current UTC ticks, both used as
				// tick counts. For example, 30 hours left gives Days = 1, while 23 hours gives
				// Days = 0. An event that has already finished gives a negative span, whose Days
				// is below 1.
				TimeSpan timeSpan = new TimeSpan(shieldEvent.FinishTime());
				timeSpan = timeSpan.Subtract(new TimeSpan(DateTime.UtcNow.Ticks));
				// In the BattleForHonor hall state the icon only appears in the last day, when fewer than
				// 1 whole day remains; in any other state it always shows.
				if (shieldEvent.CurrentAllianceHallState == (int)AllianceHallState.BattleForHonor)
				{
					return timeSpan.Days < 1;
				}
				return true;
			}
		}

		[Binding.Bindable]
		private string AllianceHallsTimer
		{
			get
			{
				// With no shield event the timer text is empty; otherwise it is the same remaining
				// span as ShowAllianceHallIcon uses, formatted as a timer.
				CalendarItemData shieldEvent = Game.State.EventsCalendarManager.GetShieldEvent();
				if (shieldEvent == null)
				{
					return string.Empty;
				}
				TimeSpan timeSpan = new TimeSpan(shieldEvent.FinishTime());
				timeSpan = timeSpan.Subtract(new TimeSpan(DateTime.UtcNow.Ticks));
				return timeSpan.ToTimerStr();
			}
		}

		[Binding.Bindable]
		private bool IsAllianceHallShielded => Game.State.AllianceHallManager.ShieldIsUp(null);

		[Binding.Bindable]
		private bool ShowBoostCount => Game.State.Inventory.GetTotalBoostsCount() != 0;

		[Binding.Bindable]
		private string BoostCount => Game.State.Inventory.GetTotalBoostsCount().ToString();

		/// <summary>
		/// The boost timer, text and icon all follow the active booster whose timer is nearest to
		/// finishing.
		/// </summary>
		[Binding.Bindable]
		private bool ShowBoostTimer => Game.State.Boosters.GetMinActiveTimer() != null;

		[Binding.Bindable]
		private string BoostTimer
		{
			get
			{
				TimerInfo minActiveTimer = Game.State.Boosters.GetMinActiveTimer();
				return (minActiveTimer == null) ? string.Empty : minActiveTimer.SecondsToFinish().ToTimerStr();
			}
		}

		[Binding.Bindable]
		private AsyncSprite BoostIcon
		{
			get
			{
				ActiveBoosterCardData minActiveTimerBoost = Game.State.Boosters.GetMinActiveTimerBoost();
				if (minActiveTimerBoost == null)
				{
					return null;
				}
				return IconPreloader.LoadIcon(new ItemId(minActiveTimerBoost.BoosterId));
			}
		}

		/// <summary>
		/// Binding is made ready before Init, whose subscriptions and final RebindAll raise
		/// property notifications.
		/// </summary>
		private void Start()
		{
			MakeBindReadyAndRebindAll();
			Init();
		}

		private void OnDestroy()
		{
			// Terminating the lifetime ends every subscription that Init made with it. The
			// lifetime is null if Init never ran.
			if (LifetimeDefinition != null)
			{
				LifetimeDefinition.Terminate();
			}
		}

		private void Init()
		{
			// The lifetime is defined first because almost every subscription below uses it. The
			// flag panel must exist before the UI manager subscriptions reference its
			// ValidateQuestFlag.
			LifetimeDefinition = Lifetimes.Define(Game.Lifetime);
			_flagPanel = new TownTopQuestFlag(LifetimeDefinition.Lifetime, this);
			_flagPanel.HideFlag();
			_flagPanel.SubscribeOnChanged(LifetimeDefinition.Lifetime, delegate
			{
				RaisePropertyChanged("ShowQuestFlag");
			});
			UpdateHeroInfo(Game.State.Hero.HeroInfo);
			Game.State.Hero.ListenHeroChange(LifetimeDefinition.Lifetime, UpdateHeroInfo);
			Game.State.Hero.ListenHeroLevelChange(LifetimeDefinition.Lifetime, delegate
			{
				RaisePropertyChanged("HeroLevel");
			});
			// Only the XP or energy properties are notified, and only when the changed items
			// include items of that kind.
			Game.State.Inventory.OnListenInventoryChanged(LifetimeDefinition.Lifetime, delegate(InventoryItems items)
			{
				if (items.Items.Any((InventoryItem item) => item.Kind == ItemKind.XP))
				{
					RaisePropertyChanged("XpProgress");
					RaisePropertyChanged("HalfXpProgress");
				}
				if (items.Items.Any((InventoryItem item) => item.Kind == ItemKind.Energy))
				{
					RaisePropertyChanged("EnergyProgress");
					RaisePropertyChanged("HalfEnergyProgress");
					RaisePropertyChanged("EnergyRemainTimeText");
					RaisePropertyChanged("ShowEnergyRemainTimer");
				}
			});
			// The initial state comes from the daily ChestManager's CanClaim. Later changes arrive
			// through OnLokiChestChanged, which reads the gacha manager instead.
			_chestState = (Game.State.ChestManager.ChestState.CanClaim ? DailyChestAnimationState.Idle : DailyChestAnimationState.None);
			_chestStateBeforeOpen = _chestState;
			// These subscriptions use the panel's LifetimeDefinition, so OnDestroy ends them.
			Game.State.GachaChestManager.ListenGachaChestStateChanged(LifetimeDefinition.Lifetime, OnLokiChestChanged);
			Game.State.ChestManager.ListenDailyBonusChange(LifetimeDefinition.Lifetime, OnDailyChestChanged);
			Game.State.ChestManager.ListenMeintenanceChest(delegate
			{
				RaisePropertyChanged("ShowMaintenanceChest");
				RaisePropertyChanged("MaintenanceChestState");
			});
			Game.State.DailyQuests.ListenQuestsListRefreshed(LifetimeDefinition.Lifetime, OnDailyQuestsChanged);
			Game.State.DailyQuests.ListenQuestStatusChange(LifetimeDefinition.Lifetime, OnDailyQuestStatusChanged);
			Game.State.VipStatusManager.ListenVipStatusChange(LifetimeDefinition.Lifetime, OnVipStatusChanged);
			Game.State.Quests.ListenCompletedCountChanged(LifetimeDefinition.Lifetime, OnCompletedQuestsCountChanged);
			Game.State.Quests.ListenRecommendedQuestChanged(LifetimeDefinition.Lifetime, OnRecomendedQuestChanged);
			Game.State.EventsCalendarManager.ListenEventsCalendarChanged(LifetimeDefinition.Lifetime, OnCalendarChanged);
			Game.State.Boosters.SubscribeMarkerChanged(LifetimeDefinition.Lifetime, UpdateActiveBooster);
			Game.State.BankOffersManager.ListenBankOffersChanged(LifetimeDefinition.Lifetime, delegate
			{
				RaisePropertyChanged("IsSpecialOfferTimerIsOn");
				RaisePropertyChanged("SpecialOffer");
			});
			Game.UI.Manager.SubscribeOnOpen(LifetimeDefinition.Lifetime, _flagPanel.ValidateQuestFlag);
			Game.UI.Manager.SubscribeOnClose(LifetimeDefinition.Lifetime, _flagPanel.ValidateQuestFlag);
			// Opening any window puts the maintenance chest back to Idle.
			Game.UI.Manager.SubscribeOnOpen(LifetimeDefinition.Lifetime, ResetMaintenanceChest);
			Game.State.SocialManager.ListenNewsListChanged(LifetimeDefinition.Lifetime, delegate
			{
				RaisePropertyChanged("ShowNews");
				RaisePropertyChanged("NewsCount");
			});
			Game.State.CampaignManager.SubscribeOnActChanged(LifetimeDefinition.Lifetime, delegate
			{
				RaisePropertyChanged("CampaignChangesCount");
				RaisePropertyChanged("ShowCampaignChanges");
				RebindeSummaryQuestsInfo();
			});
			Game.UI.Manager.SubscribeOnClose(LifetimeDefinition.Lifetime, delegate
			{
				RaisePropertyChanged("DailyChestState");
				RaisePropertyChanged("SurveyState");
			});
			Game.State.EventsCalendarManager.SubscribeOnManagerInitedAction(LifetimeDefinition.Lifetime, delegate
			{
				RaisePropertyChanged("ShowAllianceHallIcon");
				RaisePropertyChanged("AllianceHallsTimer");
				RaisePropertyChanged("IsAllianceHallShielded");
				RaisePropertyChanged("EventIcon");
				RaisePropertyChanged("TimerEventsText");
			});
			Game.State.AllianceHallManager.SubscribeOnManagerInitedAction(LifetimeDefinition.Lifetime, delegate
			{
				RaisePropertyChanged("IsAllianceHallShielded");
			});
			Game.State.AllianceHallManager.SubscribeOnAHStatesChanged(LifetimeDefinition.Lifetime, delegate
			{
				RaisePropertyChanged("IsAllianceHallShielded");
			});
			// A captured city-button state, a game state change or any UI action each trigger a
			// rebind of every property.
			Game.State.CityButtonsManager.SubscribeOnStateCaptured(LifetimeDefinition.Lifetime, RebindAll);
			Game.Manager.ListenStateChanged(LifetimeDefinition.Lifetime, RebindAll);
			Game.UI.Manager.SubscribeOnUIAction(LifetimeDefinition.Lifetime, delegate
			{
				RebindAll();
			});
			_flagPanel.ValidateQuestFlag();
			// The method is invoked by its name as a string, first after 15 seconds and then every
			// 15 seconds. Renaming UpdateEventIconIndex would silently stop the rotation.
			InvokeRepeating("UpdateEventIconIndex", 15f, 15f);
			// The progress fraction is set before the final RebindAll so that the half-progress
			// values read a nonzero scale.
			HeroProgressBarAcrLength = (Game.IsPCVersion ? 180f : 150f);
			HeroProgressBarPercent = HeroProgressBarAcrLength / 360f;
			RebindAll();
		}

		private void RebindeSummaryQuestsInfo()
		{
			RaisePropertyChanged("CountQuests");
			RaisePropertyChanged("CountFinishedQuests");
			RaisePropertyChanged("ShowCountQuests");
			RaisePropertyChanged("ShowCountFinishedQuests");
		}

		/// <summary>
		/// Advances the index and wraps it to 0 once it reaches the list count. With 3 entries the
		/// sequence is 1, 2, 0, 1 and so on. With an empty list the index stays 0 and EventIcon
		/// returns null.
		/// </summary>
		private void UpdateEventIconIndex()
		{
			eventIconIndex++;
			int count = GetCalendarEventsList().Count;
			if (eventIconIndex >= count)
			{
				eventIconIndex = 0;
			}
			RaisePropertyChanged("EventIcon");
		}

		/// <summary>
		/// Appends the permanent ladders to the list returned by GetEvents. Indexes therefore cover
		/// events first and ladders after them. If GetLadders returns null, only the events are
		/// used.
		/// </summary>
		private List<CalendarItemData> GetCalendarEventsList()
		{
			List<CalendarItemData> events = Game.State.EventsCalendarManager.GetEvents();
			List<CalendarItemData> ladders = Game.State.EventsCalendarManager.GetLadders(LadderTimeKind.Permanent);
			if (ladders != null)
			{
				events.AddRange(ladders);
			}
			return events;
		}

		/// <summary>
		/// The state changes only in the City state, while the chest can be claimed and is not
		/// Opening; in that case it becomes Idle. In every other case the current state is left
		/// unchanged.
		/// </summary>
		private void CheckDailyChestState()
		{
			if (Game.Manager.CurrentState == GameState.City && Game.State.ChestManager.ChestState.CanClaim && _chestState != DailyChestAnimationState.Opening)
			{
				_chestState = (Game.State.ChestManager.ChestState.CanClaim ? DailyChestAnimationState.Idle : DailyChestAnimationState.None);
				_chestStateBeforeOpen = _chestState;
			}
		}

		/// <summary>
		/// The booster argument is ignored; every property is rebound.
		/// </summary>
		private void UpdateActiveBooster(ActiveBoosterCardData activeBooster)
		{
			RebindAll();
		}

		private void UpdateHeroInfo(HeroInfo hero)
		{
			RaisePropertyChanged("HeroLevel");
			RaisePropertyChanged("Avatar");
			RaisePropertyChanged("HeroAvatarColor");
		}

		public void OnHeroButtonClick()
		{
			Game.UI.GetTab(WindowId.HeroHouseWide, 1).Open();
		}

		/// <summary>
		/// The quest flag is revalidated before the counts are notified.
		/// </summary>
		private void OnCompletedQuestsCountChanged(int completedCount)
		{
			if (_flagPanel != null)
			{
				_flagPanel.ValidateQuestFlag();
			}
			RaisePropertyChanged("CountFinishedQuests");
			RaisePropertyChanged("ShowCountFinishedQuests");
			RebindeSummaryQuestsInfo();
		}

		/// <summary>
		/// Raising LastQuest makes bound views re-run its getter, which rolls again and may switch
		/// between suggested and campaign text.
		/// </summary>
		private void OnRecomendedQuestChanged(QuestDescriptor currentRecomendedQuest)
		{
			if (_flagPanel != null)
			{
				_flagPanel.ValidateQuestFlag();
			}
			RaisePropertyChanged("LastQuest");
			RaisePropertyChanged("RecommendedQuestIcon");
			RaisePropertyChanged("ShowDefaultQuestIcon");
			RebindeSummaryQuestsInfo();
		}

		private void OnDailyQuestsChanged()
		{
			RaisePropertyChanged("CountTotalDailyQuests");
			RaisePropertyChanged("CountFinishedDailyQuests");
			RaisePropertyChanged("ShowCountTotalDailyQuests");
			RaisePropertyChanged("ShowCountFinishedDailyQuests");
			RebindeSummaryQuestsInfo();
		}

		/// <summary>
		/// A status change of a single daily quest refreshes the same counts as a full list
		/// refresh.
		/// </summary>
		private void OnDailyQuestStatusChanged(DailyQuestInfo quest)
		{
			OnDailyQuestsChanged();
		}

		private void OnVipStatusChanged(VipStatus _vipStatus)
		{
			RaisePropertyChanged("ShowVipTimer");
		}

		/// <summary>
		/// During the tutorial this always opens the campaign tab. Otherwise it uses the tab index
		/// kept in window storage, falling back to 1 if the campaign is completed and 0 if not. The
		/// stored object must be a boxed int or null for the nullable cast to succeed.
		/// </summary>
		public void OpenQuests()
		{
			if (Game.State.CampaignManager.IsTutorialEnabled())
			{
				Game.UI.GetTab<CampaignActTab>(WindowId.Campaign).Open();
				return;
			}
			object dataFromWindowStorage = Game.UI.Manager.GetDataFromWindowStorage(WindowId.Quests);
			int defaultTabIndex = (Game.State.CampaignManager.IsCompleted ? 1 : 0);
			Game.UI.GetTab(WindowId.Quests, (int?)dataFromWindowStorage ?? defaultTabIndex).Open(Game.State.CampaignManager.CurrentChapterIndex);
		}

		public void OpenDailyQuests()
		{
			Game.UI.GetTab<DailyQuests_Tab>(WindowId.DailyQuests).Open();
		}

		public void OpenDailyBonus()
		{
			Game.UI.GetTab<DailyBonusTab>(WindowId.DailyBonus).Open();
		}

		public void OpenCampaign()
		{
			Game.UI.GetTab<CampaignActTab>(WindowId.Campaign).Open();
		}

		public void OpenEvents()
		{
			Game.UI.GetTab<Events_Tab>(WindowId.Events).Open();
		}

		/// <summary>
		/// The quest type chosen by the last LastQuest read selects the tab, so the tab matches the
		/// text shown on the button.
		/// </summary>
		public void OpenActiveQuest()
		{
			if (Game.State.CampaignManager.IsTutorialEnabled())
			{
				Game.UI.GetTab(WindowId.Campaign).Open();
			}
			else
			{
				Game.UI.GetTab(WindowId.Quests, (int)_activeQuestType).Open(Game.State.CampaignManager.CurrentChapterIndex);
			}
		}

		public void OpenVip()
		{
			Game.UI.GetTab<VipStatus_Tab>(WindowId.VipStatusInfo).Open();
		}

		public void OpenStore()
		{
			Game.UI.GetTab(WindowId.BankOffers).Open();
		}

		public void OpenNews()
		{
			Game.UI.GetTab<NewsTab>(WindowId.News).Open();
		}

		public void OpenSurvey()
		{
			Game.UI.OpenPopup(PopupId.Survey, null);
		}

		/// <summary>
		/// The special offer is checked again at click time. If none is present, a localized error
		/// is shown instead of the bundle tab.
		/// </summary>
		public void OpenBankSpecialOffer()
		{
			if (SpecialOffer)
			{
				Game.UI.GetTab<BundleDetailTab>(WindowId.BundleDetail).Open();
			}
			else
			{
				Game.UI.Manager.ShowError(ScriptLocalization.BankOffer_SpecialOfferMissed);
			}
		}

		/// <summary>
		/// Ignores taps while the chest is already Opening. Otherwise it starts the 1.2 second
		/// popup coroutine, plays the opening sound and notifies the new state.
		/// </summary>
		public void OpenMaintenanceChest()
		{
			if (_maintenancechestState != DailyChestAnimationState.Opening)
			{
				_maintenancechestState = DailyChestAnimationState.Opening;
				StartCoroutine(OpenMaintenanceChestPopup());
				Game.Audio.Play(AudioId.ChestOpen, false);
				RaisePropertyChanged("MaintenanceChestState");
			}
		}

		public void OpenRanking()
		{
			Game.UI.GetTab<RankingKingdomUsersTab>(WindowId.Ranking).Open();
		}

		public void OpenCitadelProfile()
		{
			Game.UI.GetTab<Citadel_ProfileTab>(WindowId.Citadel, 1).Open();
		}

		/// <summary>
		/// After the delay, the chest is opened only if the game is still in City, no state switch
		/// is running and no window is active. If any of these fails, the state reverts to Idle. On
		/// success the state stays Opening until ResetMaintenanceChest runs, which Init wires to
		/// every window open.
		/// </summary>
		private IEnumerator OpenMaintenanceChestPopup()
		{
			yield return new WaitForSeconds(1.2f);
			if (Game.Manager.CurrentState != GameState.City || Game.Manager.SwitchInProcess || Game.UI.Manager.HasWindowActiveController)
			{
				_maintenancechestState = DailyChestAnimationState.Idle;
			}
			else
			{
				Game.State.ChestManager.OpenMaintenanceChest();
			}
			RaisePropertyChanged("ShowMaintenanceChest");
			RaisePropertyChanged("MaintenanceChestState");
		}

		public void ResetMaintenanceChest()
		{
			_maintenancechestState = DailyChestAnimationState.Idle;
			RaisePropertyChanged("MaintenanceChestState");
		}

		public void OpenBoostersShop()
		{
			Game.UI.GetTab<BoostersShopCategoriesTab>(WindowId.BoostersShopCategories).Open();
		}

		private void OnDailyChestPopUpHide_ShowChest()
		{
			_chestState = DailyChestAnimationState.None;
			_chestStateBeforeOpen = _chestState;
			RebindAll();
		}

		/// <summary>
		/// Recomputes the chest state from the gacha manager's CanClaimChest and rebinds
		/// everything.
		/// </summary>
		private void OnLokiChestChanged()
		{
			_chestState = (Game.State.GachaChestManager.CanClaimChest ? DailyChestAnimationState.Idle : DailyChestAnimationState.None);
			_chestStateBeforeOpen = _chestState;
			RebindAll();
		}

		private void OnDailyChestChanged()
		{
			RaisePropertyChanged("ShowDailyBonus");
		}

		private void OnQuestsChanged(int countFinishedQuests, QuestDescriptor currentRecomendedQuest)
		{
			if (_flagPanel != null)
			{
				_flagPanel.ValidateQuestFlag();
			}
			RaisePropertyChanged("CountFinishedQuests");
			RaisePropertyChanged("ShowCountFinishedQuests");
			RaisePropertyChanged("LastQuest");
			RaisePropertyChanged("RecommendedQuestIcon");
			RaisePropertyChanged("ShowDefaultQuestIcon");
		}

		/// <summary>
		/// Only ShowEventsTimer is notified when the calendar changes.
		/// </summary>
		private void OnCalendarChanged()
		{
			RaisePropertyChanged("ShowEventsTimer");
		}

		public void OpenAllianceHalls()
		{
			Game.UI.GetTab(WindowId.AllianceHallList).Open();
		}

		public void OpenMiniMap()
		{
			Game.UI.GetTab<MiniMapTab>(WindowId.MiniMap).Open();
		}

		/// <summary>
		/// Hides the quest flag while the panel is inactive. The null check matters because
		/// OnDisable can run before Start has created the flag panel.
		/// </summary>
		private void OnDisable()
		{
			if (_flagPanel != null)
			{
				_flagPanel.HideFlag();
			}
		}

		/// <summary>
		/// On re-activation the quest flag is revalidated and every property is rebound. Before
		/// Start only the rebind runs, because the flag panel does not exist yet.
		/// </summary>
		private void OnEnable()
		{
			if (_flagPanel != null)
			{
				_flagPanel.ValidateQuestFlag();
			}
			RebindAll();
		}
	}
}
