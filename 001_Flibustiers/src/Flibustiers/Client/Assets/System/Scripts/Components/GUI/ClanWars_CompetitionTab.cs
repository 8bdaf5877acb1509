/*
 * Shows a clan-wars competition view: the player's alliance against its rival, with points,
 * per-category statistics, tasks, reward stages, a starter pack and teleport cards. On activation
 * it requests rival data and subscribes to clan-wars events, and each of those refreshes rebuilds
 * the child widgets before rebinding. FillStatisticInfo resolves which side of the fetched pair is
 * "mine" and which is the enemy, and the bindable getters read those two fields, so they are only
 * valid after that step has run. The remaining bindable values read ClanWarsManager and the
 * inventory directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using I2.Loc;
using DG.Tweening;
using BelneVo.Flibustiers.Client.Api;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using UnityEngine.UI;

using Binding;
using Flibustiers.Client.Assets.System.Core;
using static Flibustiers.Client.Assets.System.Core.Game;
using Flibustiers.Client.Assets.System.Core.Extensions;
using Flibustiers.Client.System.Core.Extensions;

using Flibustiers.Client.System.Scripts.Components.GUI.Tabs;


namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
	public class ClanWars_CompetitionTab : ATab
	{
		[SerializeField] private Transform _tasksContainer;
		[SerializeField] private GenericBindableWidget _taskItemPrefab;
		[SerializeField] private Transform _statisticContainer;
		[SerializeField] private CvCStatisticItem _statisticItemPrefab;
		[SerializeField] private Transform _starterPackContainer;
		[SerializeField] private GenericItemWidget _starterPackItemPrefab;
		[SerializeField] private GenericItemWidget _itemTeleport;
		[SerializeField] private GenericItemWidget _itemTeleportReturn;

		private CvCParticipantInfo _myAllianceInfo;
		private CvCParticipantInfo _enemyAllianceInfo;
		private CvCOpponentsPair _opponentsPair;
		private List<LadderTaskInfo> _tasks;
		private ulong _currentPoints;

		/// <summary>
		/// Starts true, so the statistics section is open on first display, while IsTasksOpen
		/// defaults to false.
		/// </summary>
		private bool _isStatisticOpen = true;

		[Bindable]
		private bool IsStatisticOpen
		{
			get { return _isStatisticOpen; }
		}

		[Bindable]
		private bool IsTasksOpen { get; set; }

		[Bindable]
		private string MyAllianceName
		{
			get { return _myAllianceInfo.Alliance.GetNameWithTag(); }
		}

		[Bindable]
		private bool HaveEnemyAlliance
		{
			get { return _enemyAllianceInfo != null; }
		}

		[Bindable]
		private string EnemyAllianceName
		{
			get { return _enemyAllianceInfo == null ? string.Empty : _enemyAllianceInfo.Alliance.GetNameWithTag(); }
		}

		[Bindable]
		private AllianceBanner MyAllianceBanner
		{
			get { return _myAllianceInfo.Alliance.AllianceBanner; }
		}

		[Bindable]
		private AllianceBanner EnemyAllianceBanner
		{
			get { return _enemyAllianceInfo == null ? null : _enemyAllianceInfo.Alliance.AllianceBanner; }
		}

		[Bindable]
		private string MyAlliancePoints
		{
			get { return _myAllianceInfo.TotalPoints.ToCommaString(); }
		}

		[Bindable]
		private string EnemyAlliancePoints
		{
			get { return _enemyAllianceInfo == null ? "0" : _enemyAllianceInfo.TotalPoints.ToCommaString(); }
		}

		[Bindable]
		private string MyAllianceKingdom
		{
			get
			{
				return _myAllianceInfo == null ? string.Empty : _myAllianceInfo.Alliance.GetKingdomName();
			}
		}

		[Bindable]
		private string EnemyAllianceKingdom
		{
			get
			{
				return _enemyAllianceInfo == null ? string.Empty : _enemyAllianceInfo.Alliance.GetKingdomName();
			}
		}

		/// <summary>
		/// Share of the combined points held by my alliance, e.g. 300 against 100 gives 300 / 400 =
		/// 0.75; with no rival it is 1.
		/// </summary>
		[Bindable]
		private float PointsProgress
		{
			get
			{
				if (_enemyAllianceInfo == null)
				{
					return 1;
				}

				// The sum is taken before the float conversion; when both totals are zero this is
				// 0f / 0, which gives NaN, so the even split 0.5 is shown instead.
				var res = (float)_myAllianceInfo.TotalPoints / (_myAllianceInfo.TotalPoints + _enemyAllianceInfo.TotalPoints);
				return float.IsNaN(res) ? 0.5f : res;
			}
		}

		[Bindable]
		private Collection RewardStagesCollection
		{
			get { return new Collection(_opponentsPair.Prizes.WeightedPrizes, null); }
		}

		[Bindable]
		private float CompetitionProgress
		{
			get { return CalculateEventProgress(); }
		}

		[Bindable]
		private bool MyAllianceWins
		{
			// Ties count as winning, and so does having no rival at all.
			get { return _enemyAllianceInfo == null || _myAllianceInfo.TotalPoints >= _enemyAllianceInfo.TotalPoints; }
		}

		public enum TournamentState
		{
			Loosing,
			Winning
		}

		[Bindable(ReturnType = typeof(TournamentState))]
		private Enum TournamentStateCondition
		{
			// Convert.ToInt32 maps false to 0 and true to 1, so this depends on Loosing and
			// Winning keeping their declared order.
			get { return (TournamentState)Convert.ToInt32(MyAllianceWins); }
		}

		[Bindable]
		private string ReachePoints(int stage)
		{
			return _opponentsPair.Prizes.WeightedPrizes[stage].ReachPoints.ToCommaString();
		}

		[Bindable]
		private bool StarterPackIsAvailable
		{
			get
			{
				if (_enemyAllianceInfo == null)
				{
					return false;
				}
				if (ClanWarsManager.CurrentStageState == EStageState.Finished)
				{
					return false;
				}
				// Offered only when the rival belongs to a different kingdom, since the panel
				// deals with teleporting between kingdoms.
				return _myAllianceInfo.Id.KingdomId != _enemyAllianceInfo.Id.KingdomId;
			}
		}

		public enum ETeleportsPanelState
		{
			CanClaim,
			StageNotActive,
			CanMoveToRivalKingdom,
			CanReturnToHome,
			HaveNotTeleports
		}

		[Bindable(ReturnType = typeof(ETeleportsPanelState))]
		private Enum TeleportsPanelState
		{
			// Checks run in priority order: a claimable starter pack beats everything, then an
			// inactive stage, and only after that does the teleport card matching the user's
			// current location decide.
			get
			{
				if (ClanWarsManager.CanClaimStarterPack)
				{
					return ETeleportsPanelState.CanClaim;
				}
				if (ClanWarsManager.CurrentStageState == EStageState.Inactive)
				{
					return ETeleportsPanelState.StageNotActive;
				}
				var teleport = Inventory.GetEx(ItemKind.CvCKingdomTeleportCard.ToString());
				var teleportReturn = Inventory.GetEx(ItemKind.CvCKingdomReturnCard.ToString());
				if (ClanWarsManager.UserIsAtHomeKingdom && teleport.Count > 0)
				{
					return ETeleportsPanelState.CanMoveToRivalKingdom;
				}
				if (!ClanWarsManager.UserIsAtHomeKingdom && teleportReturn.Count > 0)
				{
					return ETeleportsPanelState.CanReturnToHome;
				}
				return ETeleportsPanelState.HaveNotTeleports;
			}
		}

		[Bindable]
		private bool ShowApplyTeleportButton
		{
			get { return !ClanWarsManager.CanClaimStarterPack; }
		}

		private AllianceId MyAllianceId { get { return Game.State.AlliancesManager.UserAllianceId; } }

		/// <summary>
		/// Rival data is loaded asynchronously, so the first rebind happens in
		/// UpdateCompetitionTab's callback, while the teleport items are set up straight away.
		/// Every subscription is tied to Lifetime, and all windows are closed once the user is no
		/// longer a clan-wars participant.
		/// </summary>
		protected override void ActivateCore(object data)
		{
			UpdateCompetitionTab();
			InitTeleportItems();
			ClanWarsManager.SubscribeOnClanWarsDataChanged(Lifetime, UpdateCompetitionTab);
			ClanWarsManager.SubscribeOnStarterPackUpdated(Lifetime, UpdateStaterPack);
			ClanWarsManager.SubscribeOnUserInfoCvCChanged(Lifetime, () =>
			{
				if (!ClanWarsManager.UserIsParticipantClanWars)
				{
					UI.Manager.CloseAll();
				}
			});
		}

		/// <summary>
		/// Only one of the two teleport widgets is filled: the outbound card at home, the return
		/// card elsewhere.
		/// </summary>
		private void InitTeleportItems()
		{
			if (!ClanWarsManager.UserIsParticipantClanWars)
			{
				return;
			}
			if (ClanWarsManager.UserIsAtHomeKingdom)
			{
				var teleport = Inventory.GetEx(ItemKind.CvCKingdomTeleportCard.ToString());
				_itemTeleport.Init(teleport, false, false);
				_itemTeleport.SetCount(teleport.Count);
				_itemTeleport.MakeBindReadyAndRebindAll();
			}
			else
			{
				var teleportReturn = Inventory.GetEx(ItemKind.CvCKingdomReturnCard.ToString());
				_itemTeleportReturn.Init(teleportReturn, false, false);
				_itemTeleportReturn.SetCount(teleportReturn.Count);
				_itemTeleportReturn.MakeBindReadyAndRebindAll();
			}
		}

		/// <summary>
		/// Order matters here. FillStatisticInfo sets _myAllianceInfo, which several bindable
		/// getters read without a null check, so the rebind has to come after it.
		/// </summary>
		private void UpdateCompetitionTab()
		{
			ClanWarsManager.CvCGetRivalsInfoForAlliance().Then((responce) =>
			{
				_tasks = responce.Tasks;
				_opponentsPair = responce.Pair;

				FillTasks();
				FillStatisticInfo();
				UpdateStaterPack();

				MakeBindReadyAndRebindAll();
			});
		}

		/// <summary>
		/// Existing rows are cleared first, so each refresh replaces the list rather than appending
		/// to it.
		/// </summary>
		private void FillTasks()
		{
			_tasksContainer.ClearChilds();
			foreach (var i in _tasks)
			{
				var item = Instantiate(_taskItemPrefab, _tasksContainer);
				FillTaskPointsLine(item, (TaskType)i.TaskType, i.AwardedPoints);
			}
		}

		private void FillTaskPointsLine(GenericBindableWidget item, TaskType name, ulong points)
		{
			// The localization key is the TaskType enum name with "_Name" appended.
			item.SetValue("TaskName", ScriptLocalization.Get(name + "_Name"));
			item.SetValue("Points", points.ToCommaString());

			// Each instance is activated explicitly after its values are set.
			item.gameObject.SetActive(true);
		}

		private void FillStatisticInfo()
		{
			_statisticContainer.ClearChilds();

			// My entry is matched by alliance id, and the enemy is the first entry that does not
			// match; a pair holding only my alliance leaves the enemy null.
			_myAllianceInfo = _opponentsPair.Pair.FirstOrDefault(i => i.Alliance.AllianceId.Equals(MyAllianceId));
			_enemyAllianceInfo = _opponentsPair.Pair.FirstOrDefault(i => !i.Alliance.AllianceId.Equals(MyAllianceId));
			// When my alliance is absent from the pair, a zero-point placeholder is built from the
			// start info. Its total is then filled later from the members' point sum, with a
			// second rebind.
			if (_myAllianceInfo == null)
			{
				_myAllianceInfo = new CvCParticipantInfo()
				{
					Alliance = StartUserInfo.AllianceInfo,
					CategoriesPoints = new CvCPointsList(),
					Id = MyAllianceId,
					TotalPoints = 0,
					TournamentScore = 0
				};

				ClanWarsManager.GetMyAllianceMembersPoints().Then(responce =>
																	{
																		_myAllianceInfo.TotalPoints = responce.TotalSum;
																		RebindAll();
																	});
			}



			// One row is created per points kind except SYSTEM_UNKNOWN, and a category missing on
			// either side shows 0 for that side.
			foreach (CvcPointsKind kind in Enum.GetValues(typeof(CvcPointsKind)))
			{
				if (kind == CvcPointsKind.SYSTEM_UNKNOWN)
				{
					continue;
				}
				var myKindPoints = _myAllianceInfo.CategoriesPoints.List.FirstOrDefault(i => i.CvCPointsKind == (int)kind);
				var enemyKindPoints = _enemyAllianceInfo == null ? null : _enemyAllianceInfo.CategoriesPoints.List.FirstOrDefault(i => i.CvCPointsKind == (int)kind);
				var myResultPoints = myKindPoints == null ? 0 : myKindPoints.TotalPointsEarned;
				var enemyResultPoints = enemyKindPoints == null ? 0 : enemyKindPoints.TotalPointsEarned;

				var item = Instantiate(_statisticItemPrefab, _statisticContainer);
				item.Init(kind, myResultPoints, enemyResultPoints);
			}
			RebindAll();
		}

		/// <summary>
		/// Teleport widgets are refreshed too, because claiming the pack changes which cards the
		/// inventory holds.
		/// </summary>
		private void UpdateStaterPack()
		{
			InitTeleportItems();
			_starterPackContainer.ClearChilds();
			if (ClanWarsManager.CanClaimStarterPack)
			{
				foreach (var item in ClanWarsManager.StarterPackLootBag.Items)
				{
					var starterPackItem = Instantiate(_starterPackItemPrefab, _starterPackContainer);
					starterPackItem.gameObject.SetActive(true);
					starterPackItem.Init(item, false, false);
				}
			}
			// Both properties read manager state rather than tab fields, so they have to be
			// re-raised explicitly.
			RaisePropertyChanged(nameof(StarterPackIsAvailable));
			RaisePropertyChanged(nameof(TeleportsPanelState));
		}

		/// <summary>
		/// The bar is split into three equal thirds, one per prize stage, and requires at least
		/// three WeightedPrizes. With reach points 100, 300 and 600, a total of 200 falls in the
		/// second third: (200 - 100) / (300 - 100) = 0.5, giving 1/3 + 0.5 / 3 = 0.5. Anything
		/// above the third stage is 1.
		/// </summary>
		private float CalculateEventProgress()
		{
			var myPoints = _myAllianceInfo.TotalPoints;
			var weightedPrizes = _opponentsPair.Prizes.WeightedPrizes;
			var step = 1f / 3f;

			if (myPoints <= weightedPrizes[0].ReachPoints)
			{
				var firstStepProgress = (float)myPoints / weightedPrizes[0].ReachPoints;
				return firstStepProgress * step;
			}
			if (myPoints <= weightedPrizes[1].ReachPoints)
			{
				var secondStepProgress = (float)(myPoints - weightedPrizes[0].ReachPoints) / (weightedPrizes[1].ReachPoints - weightedPrizes[0].ReachPoints);
				return step + secondStepProgress * step;
			}
			if (myPoints <= weightedPrizes[2].ReachPoints)
			{
				var thirdStepProgress = (float)(myPoints - weightedPrizes[1].ReachPoints) / (weightedPrizes[2].ReachPoints - weightedPrizes[1].ReachPoints);
				return step * 2 + thirdStepProgress * step;
			}
			return 1;
		}

		/// <summary>
		/// Item callback for the reward stage collection. Items without a CvCStageRewardWidget are
		/// skipped, and each widget gets my current total to compare against its stage.
		/// </summary>
		public void SetupRewardStages(GameObject item, object data, bool isNew)
		{
			var widget = item.GetComponent<CvCStageRewardWidget>();
			if (widget != null)
			{
				var rewardData = data as CvCWeightedPrize;
				widget.Init(rewardData, _myAllianceInfo.TotalPoints);
			}
		}

		public void ToggleTasksOpen()
		{
			IsTasksOpen = !IsTasksOpen;
			RaisePropertyChanged(nameof(IsTasksOpen));
		}

		public void ToggleStatisticOpen()
		{
			_isStatisticOpen = !_isStatisticOpen;
			RaisePropertyChanged(nameof(IsStatisticOpen));
		}

		public void ShowMyAllianceInfo()
		{
			if (_myAllianceInfo == null)
			{
				return;
			}
			UI.GetTab<Alliance_InfoTab>(WindowId.AllianceInfo, 0).Open(_myAllianceInfo.Alliance.AllianceId);
		}

		public void ShowEnemyAllianceInfo()
		{
			if (_enemyAllianceInfo == null)
			{
				return;
			}
			UI.GetTab<Alliance_InfoTab>(WindowId.AllianceInfo, 0).Open(_enemyAllianceInfo.Alliance.AllianceId);
		}

		public void ClaimTeleport()
		{
			ClanWarsManager.ClaimTeleport();
		}

		public void UseTeleport()
		{
			UI.OpenPopup(PopupId.ClanWarsTeleportPopup);
		}
	}
}
