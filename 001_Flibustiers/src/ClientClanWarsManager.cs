/*
 * Tracks the client's clan-versus-clan tournament state and turns it into timers, stage states and
 * UI actions. Initialize calls Init, which subscribes UpdateClanWarsData to the events calendar
 * and runs it once. Each refresh caches the tournament event and the active stage event, then
 * fires the clan-wars-change signal. Server user info arrives through CvCUserInfoUpdated, which
 * fires the user-info signal, or through SetCvCUserState, which does not; both pass the starter
 * pack to StarterPackUpdated. The RPC helpers build their requests from the current tournament and
 * stage ids, and the migration calls check the kingdom and migration prerequisites before sending.
 */
using System;
using System.Collections;
using System.Linq;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Core.Extensions;
using static Flibustiers.Client.Assets.System.Core.Game;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;

using BelneVo.Flibustiers.Client.Api.Lifetimes;
using Flibustiers.Client.System.Core.Extensions;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.Utils;

using UnityEngine;

using UnityTools.Threading;
using Void = BelneVo.Flibustiers.Common.Api.Void;
using I2.Loc;

public class ClientClanWarsManager : AClientManager
{
	/// <summary>
	/// All three signals are bound to the manager's own lifetime (cya), so their subscriptions end
	/// with it; the league starts as Primary until something sets it.
	/// </summary>
	public ClientClanWarsManager(Lifetime lifetime)
	{
		cya = lifetime;
		_onClanWarsChange = new Utils.Signal(cya);
		_onStarterPackUpdated = new Utils.Signal(cya);
		_onUserInfoCvCChanged = new Utils.Signal(cya);
		League = LeagueType.Primary;
	}

	private readonly Utils.Signal _onClanWarsChange;
	private readonly Utils.Signal _onStarterPackUpdated;
	private readonly Utils.Signal _onUserInfoCvCChanged;

	private CalendarItemData _tournamentEvent;
	private CalendarItemData _stageEvent;
	private bool _userIsParticipantCvC;

	/// <summary>
	/// Gives 0 when no tournament event is cached; otherwise gives the event's FinishTime(), which
	/// TimeToCompetitionEndsStr reads as UTC ticks.
	/// </summary>
	public long TimeToCompetitionEnds
	{
		get { return _tournamentEvent == null ? 0 : _tournamentEvent.FinishTime(); }
	}

	public bool UserIsParticipantClanWars {get { return _userIsParticipantCvC; }}

	public string TimeToCompetitionEndsStr
	{
		get
		{
			// The remaining time is finish ticks minus the current UTC ticks, so a tournament
			// ending one hour from now yields a one-hour span before formatting.
			var toCompetitionEnds = new TimeSpan(TimeToCompetitionEnds);
			var diff = toCompetitionEnds.Subtract(new TimeSpan(DateTime.UtcNow.Ticks));
			return diff.ToTimerStr();
		}
	}

	public int CurrentCompetitionDay
	{
		// The number of the active stage, or 0 while no stage event is cached.
		get { return _stageEvent == null ? 0 : _stageEvent.CvCStageData.StageNumberId.StageNumber; }
	}

	public string TimeToCompetitionDayEndsStr
	{
		get
		{
			long competitionEndTime = 0;
			var toCompetitionEnds = new TimeSpan(competitionEndTime);
			var diff = toCompetitionEnds.Subtract(new TimeSpan(DateTime.UtcNow.Ticks));
			return diff.ToTimerStr();
		}
	}

	public bool UserIsAtHomeKingdom { get { return State.StartUserInfo.UserIsAtHomeKingdom(); } }

	/// <summary>
	/// Needs a loot bag holding at least one item, so an empty bag counts the same as no bag.
	/// </summary>
	public bool CanClaimStarterPack { get { return StarterPackLootBag != null && StarterPackLootBag.TotalItemsCount != 0; } }

	public LootBag StarterPackLootBag { get; private set; }


	/// <summary>
	/// With no stage event the stage reads as Upcoming; any server state other than Upcoming or
	/// Active maps to Finished.
	/// </summary>
	public EStageState CurrentStageState
	{
		get
		{
			if (_stageEvent == null)
				return EStageState.Upcoming;
			switch (_stageEvent.CvCStageData.StageState)
			{
				case CvCCurrentStageState.Upcoming:
					return EStageState.Upcoming;
				case CvCCurrentStageState.Active:
					return EStageState.Active;
				default:
					return EStageState.Finished;
			}
		}
	}

	public string CurrentStageTimer
	{
		get
		{
			long finishTime = 0;
			// With no stage or no stage data, this formats zero through ToTimeString instead of
			// going on to ToTimerStr.
			if (_stageEvent == null || _stageEvent.CvCStageData == null)
				return finishTime.ToTimeString();

			// An upcoming stage counts down to its start and any other state counts down to its
			// finish, so a stage starting in 30 minutes shows 30 minutes.
			finishTime = _stageEvent.CvCStageData.StageState == CvCCurrentStageState.Upcoming
				? _stageEvent.StartTimeUtcTicks
				: _stageEvent.FinishTime();

			var toStageEnds = new TimeSpan(finishTime);
			var diff = toStageEnds.Subtract(new TimeSpan(DateTime.UtcNow.Ticks));

			return diff.ToTimerStr();
		}
	}

	/// <summary>
	/// Both ids are read from _stageEvent with no null check, so the RPC helpers that use them need
	/// an active stage event to be cached.
	/// </summary>
	public CvCTournamentId CurrentTournamentId { get { return _stageEvent.CvCStageData.ParentTournamentId; } }
	public CvCStageNumberId CurrentStageNumberId { get { return _stageEvent.CvCStageData.StageNumberId; } }

	public LeagueType League { get; set; }

	private void UpdateClanWarsData()
	{
		// Either event can come back null, and the properties above treat null as "no tournament"
		// or "no stage".
		_tournamentEvent = State.EventsCalendarManager.GetClanWarsTournamentEvent();
		_stageEvent = State.EventsCalendarManager.GetClanWarsActiveStageEvent();
		_onClanWarsChange.Fire();
	}

	public void CvCUserInfoUpdated(CvcUserInfo cvcUserInfo)
	{
		if (cvcUserInfo == null)
		    return;
		// Sets the flag, updates the starter pack (which fires its own signal), and only then
		// notifies user-info listeners, so they see both values already updated.
		_userIsParticipantCvC = cvcUserInfo.IsParticipating;
		StarterPackUpdated(cvcUserInfo.StageStarterPack);
		_onUserInfoCvCChanged.Fire();
	}

	/// <summary>
	/// Applies the same state as CvCUserInfoUpdated but without firing the user-info signal; the
	/// starter pack signal still fires.
	/// </summary>
	public void SetCvCUserState(CvcUserInfo cvcUserInfo)
	{
		if (cvcUserInfo == null)
		    return;
		_userIsParticipantCvC = cvcUserInfo.IsParticipating;
		StarterPackUpdated(cvcUserInfo.StageStarterPack);
	}

	public void OnCvCMigrationComplete(Void v)
	{
		// After migration the preloader fades in and the whole game restarts.
		Game.Manager.PreloaderFadeIn();
		Game.Root.RestartGame();
	}

	public void StarterPackUpdated(LootBag loot)
	{
		StarterPackLootBag = loot;
		_onStarterPackUpdated.Fire();
	}

	public override IEnumerator Initialize()
	{
		Init();
		yield return true;
	}

	private void Init()
	{
		// Both subscriptions use cya, and the direct call fills the cache at once instead of
		// waiting for the next calendar notification.
		State.EventsCalendarManager.SubscribeOnManagerInitedAction(cya, UpdateClanWarsData);
		State.EventsCalendarManager.ListenEventsCalendarChanged(cya, UpdateClanWarsData);
		UpdateClanWarsData();
	}

	#region signals
	public void SubscribeOnClanWarsDataChanged(Lifetime lifetime, Action action)
	{
		_onClanWarsChange.Subscribe(lifetime, action);
	}

	public void SubscribeOnUserInfoCvCChanged(Lifetime lifetime, Action action)
	{
		_onUserInfoCvCChanged.Subscribe(lifetime, action);
	}

	public void SubscribeOnStarterPackUpdated(Lifetime lifetime, Action action)
	{
		_onStarterPackUpdated.Subscribe(lifetime, action);
	}
	#endregion

	public void OnAllianceCompetitionStateChanges(CvCPairState state)
	{
		if (state == null)
			return;
		var progressFirst = state.Pair.FirstOrDefault();
		var progressLast = state.Pair.LastOrDefault();
	}

	public IUnityTask<RivalsInfoAndTasksResponse> CvCGetRivalsInfoForAlliance()
	{
		var request = new CvCAllianceAndStageInfo
		{
			Alliance = State.AlliancesManager.UserAllianceId,
			StageNumber = CurrentStageNumberId,
			TournamentId = CurrentTournamentId
		};
		return Game.Rpc.CvCGetRivalsInfoForAlliance(request);
	}

	public IUnityTask<CvCFullAlliancePoints> GetMyAllianceMembersPoints()
	{
		var request = new GetMyAllianceCvCMemberPointsRequest()
		{
			TournamentId = CurrentTournamentId,
			StageNumber = CurrentStageNumberId
		};
		return Game.Rpc.CvCGetMyAllianceMembersPoints(request);
	}

	public IUnityTask<CvCTournamentGrid> GetTournamentGrid()
	{
		var request = new CvCStageFullInfo()
		{
			TournamentId = CurrentTournamentId,
			StageNumber = CurrentStageNumberId
		};
		return Game.Rpc.CvCGetTournamentGrid(request);
	}

	public void ClaimTeleport()
	{
		// On a negative acknowledgement the server's error message id is shown; a success needs no
		// client-side handling here.
		Game.Rpc.CvCClaimStarterPack(Void.Instance).Then(ack => { if (!ack.Result) UI.Manager.ShowError(ack.ErrorMessageId); });
	}

	public void TeleportToRivalAllianceKingdom()
	{
		// Teleporting to the rival kingdom is allowed only from the home kingdom;
		// ReturnToHomeKingdom checks the reverse.
		if (!UserIsAtHomeKingdom)
			return;
		if (!CheckIfCanMigrate())
		    return;
		Game.Rpc.TeleportToRivalAllianceKingdom(CurrentTournamentId).Then(ack => { if (!ack.Result) UI.Manager.ShowError(ack.ErrorMessageId); });
	}

	public void ReturnToHomeKingdom()
	{
		if (UserIsAtHomeKingdom)
			return;
		if (!CheckIfCanMigrate())
		    return;
		Game.Rpc.ReturnToHomeKingdom(Void.Instance).Then(ack => { if (!ack.Result) UI.Manager.ShowError(ack.ErrorMessageId); });
	}

	private bool CheckIfCanMigrate()
	{
		// The check draws on the inventory, the number of active marches, the current time, the
		// army and the start user info; an empty result means migration may go ahead.
		var cantMigrateReasons = KingdomMigrationUtils.CheckKingdomMigrationDuringCvcPrerequisites(
			State.Inventory, State.MapManager.Context.UserMarches.Count, Game.TimeSource.Now, Game.State.UserArmy, State.StartUserInfo);

		if (cantMigrateReasons.Count == 0)
			return true;

		// The popup text is the hint, a blank line, then one "-"-prefixed line per reason, each
		// taken from the key "KingdomRelocation_" plus the reason's enum name; two reasons give
		// two dash lines.
		string textReason = ScriptLocalization.KingdomCantMigrateReasonHint + "\n\n";

		foreach (CantMigrateReason reason in cantMigrateReasons)
		{
			textReason += "-" + ScriptLocalization.Get(string.Format("KingdomRelocation_{0}", reason)) + "\n";
		}
		UI.Manager.OpenPopup(PopupId.OkDialogPopUp, new OkContent.Data()
		{
			Title = ScriptLocalization.warning,
			Content = textReason
		});
		return false;
	}

	public void OpenClanWarsWindow()
	{
		// Participation is checked before the stage, so a user who is not participating gets the
		// cannot-participate popup even while a stage is running.
		if (!State.ClanWarsManager.UserIsParticipantClanWars)
		{
			UI.OpenPopup(PopupId.ClanWarsCantParticipatePopup, null);
			return;
		}
		if (_stageEvent == null)
		{
			UI.OpenPopup(PopupId.ClanWarsUpcomingPopup, null);
		}
		else
		{
			UI.GetTab(WindowId.ClanWarsInfo).Open();
		}
	}
}
