/*
 * Guides the player through the first campaign act: building the act's descriptor building on its
 * listed places. CheckProgress keeps _buildTimer current. It runs at construction, on act updates
 * and, once Start subscribes for Lifetime, on every city cell change. When all UI closes,
 * ProcessCity highlights the places before a build, points at the free boost button while one
 * runs, and shows the closing popup once the act is complete. When a tab opens, the base-class tab
 * helpers take over.
 */
using System.Collections.Generic;
using System.Linq;
using static Flibustiers.Client.Assets.System.Core.Game;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;
using Flibustiers.Client.System.Scripts.Components.GUI.Tabs;
using UnityEngine;
using Flibustiers.Client.Assets.System.Core;

namespace BelneVo.Flibustiers.Client.Assets.System.Scripts.Components.Tutorial
{
	public class CampaignTutorialAct_01 : CampaignTutorialStep
	{
		private BuildingWithLevel _building;
		private List<int> _places;
		private bool _placesIsInited;

		/// <summary>
		/// Set by reference in CheckProgress; InProgress treats any non-null value as a running
		/// build on the act's places.
		/// </summary>
		private TimerInfo _buildTimer;

		public override bool InProgress
		{
			get { return _buildTimer != null && !IsComplete; }
		}

		public CampaignTutorialAct_01(CampaignActState act, Lifetime lifetime) : base(lifetime)
		{
			_act = act;
			_building = _act.Descriptor.Building;
			_places = _act.Descriptor.BuildingPlaces.ToList();
			CheckProgress();
			LockBuildings();
		}

		public override void OnActUpdated(CampaignActState act)
		{
			_act = act;
			CheckProgress();

			Show5Popup();
			LockBuildings();
		}

		public override void OnQuestUpdated(CampaignQuestState quest)
		{
			// Replaces the cached quest that has the same id, so later checks see its new status;
			// quests not found in ActiveQuests are ignored.
			int index = _act.ActiveQuests.FindIndex(q => q.QuestId.Id == quest.QuestId.Id);
			if (index >= 0)
			{
				_act.ActiveQuests[index] = quest;
			}
		}

		public override void OnTutorialAction(object obj)
		{
			if (obj is TutorialBigPopup)
			{
				return;
			}

			arrow.Hide();
			if (utils.IsAnchor(obj, TutorialAnchorKind.ButtonBoostFree))
				Game.UI.Manager.CloseAll();
		}

		public override void OnUIAction(UIActionKind kind, object obj)
		{
			arrow.Hide();
			popup.Hide();

			if (kind == UIActionKind.UIClosed)
			{
				_currentTab = null;
				ProcessCity();
				return;
			}

			if (kind == UIActionKind.PopupOpened)
				_currentTab = null;

			if (kind == UIActionKind.UIOpened)
			{
				// Null when obj is not a Transform.
				_currentTab = obj as Transform;

				if (obj is GeneralInfoTab)
				{
					ProcessGeneralInfoTab(obj as GeneralInfoTab, _building.BuildingType);
				}

				// The general info tab above is still handled after completion; every hint below
				// is only for an unfinished act.
				if (IsComplete)
					return;

				if (obj is CampaignActTab && !IsComplete)
				{
					utils.TryFindButton(obj as Transform, null, TutorialAnchorKind.ButtonCampaignAction, ArrowDirection.ToUp);
				}

				if (obj is ConstructionTab)
					ProcessConstructionTab(obj as ConstructionTab, _building.BuildingType);
			}
		}

		private void ProcessCity()
		{
			if (IsComplete)
			{
				Show5Popup();
				return;
			}

			if (InProgress)
			{
				FindFreeButton();
			}
			else
			{
				ProcessHighLightBuildings();
			}
		}

		private void ProcessHighLightBuildings()
		{
			if (InProgress || IsComplete) return;
			// Expects at least one place; the arrow always targets the first one.
			int target = _places[0];

			// The intro popup repeats on each highlight until the arrow has been shown once.
			if (!_placesIsInited)
			{
				popup.ShowBigLocaleNoLock("CampaignTut3_Text");
			}

			city.ActivatePlaces(_places, false, () =>
			{
				// Re-checked in case a build started or the act ended before this callback runs.
				if (InProgress || IsComplete) return;
				
				arrow.Show(city.GetPlaceById(target), null, ArrowDirection.ToDown);
				_placesIsInited = true;
			});
		}

		public override void CheckProgress()
		{
			CampaignTutorialUtils.BuildingInUpgradeMode(_building, _places, ref _buildTimer);
			LockComletedBuildings();
		}

		public override void Start()
		{
			base.Start();

			State.City.ListenCityCellChange(Lifetime, (cityCellId, cityCell) =>
			{
				CheckProgress();
				Show5Popup();
			});
		}

		private void Show5Popup()
		{
			// The closing popup appears only when no UI controller is active, so it waits for the
			// next UIClosed or cell change.
			if (IsComplete && !Game.UI.Manager.HasActiveController)
				popup.ShowBigLocaleNoLock("CampaignTut5_Text");
		}

		public override void Finish()
		{
			TutorialManager.SendAnalitics(1);
			base.Finish();
		}
	}
}
