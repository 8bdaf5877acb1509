/*
 * Runs the second campaign act much like the first, with the act's descriptor building and places.
 * CheckProgress refreshes _buildTimer at construction, on act updates and, after Start, on city
 * cell changes. When all UI closes, ProcessCity does nothing once the act is complete. Otherwise
 * it points at the free boost button while a build runs, or highlights the places with an arrow on
 * the first one. Unlike the first act, it shows no intro or closing popups and gives no hint on
 * the campaign act tab.
 */
using System.Collections.Generic;
using System.Linq;
using static Flibustiers.Client.Assets.System.Core.Game;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using Flibustiers.Client.Assets.System.Core;

namespace BelneVo.Flibustiers.Client.Assets.System.Scripts.Components.Tutorial
{
	public class CampaignTutorialAct_02 : CampaignTutorialStep
	{
		private BuildingWithLevel _building;
		private List<int> _places;
		private bool _placesIsInited;
		
		private TimerInfo _buildTimer;

		public override bool InProgress
		{
			get { return _buildTimer != null && !IsComplete; }
		}

		public CampaignTutorialAct_02(CampaignActState act, Lifetime lifetime) : base(lifetime)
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
			LockBuildings();
		}

		public override void OnQuestUpdated(CampaignQuestState quest)
		{
			int index = _act.ActiveQuests.FindIndex(q => q.QuestId.Id == quest.QuestId.Id);
			if (index >= 0)
			{
				_act.ActiveQuests[index] = quest;
			}
		}

		public override void OnTutorialAction(object obj)
		{
			arrow.Hide();
			if (utils.IsAnchor(obj, TutorialAnchorKind.ButtonBoostFree))
				Game.UI.Manager.CloseAll();
		}

		public override void OnUIAction(UIActionKind kind, object obj)
		{
			// Only the arrow is hidden here; an open popup stays up across UI changes.
			arrow.Hide();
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
				_currentTab = obj as Transform;

				if (obj is GeneralInfoTab)
				{
					ProcessGeneralInfoTab(obj as GeneralInfoTab, _building.BuildingType);
				}

				// General info hints still apply after completion; construction hints stop.
				if (IsComplete)
					return;
				
				if (obj is ConstructionTab)
					ProcessConstructionTab(obj as ConstructionTab, _building.BuildingType);
			}
		}

		private void ProcessCity()
		{
			if (IsComplete)
				return;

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
			// Expects the descriptor to list at least one place; the arrow always goes to the
			// first.
			int target = _places[0];

			city.ActivatePlaces(_places, false, () =>
			{
				if (InProgress || IsComplete)
				return;

				arrow.Show(city.GetPlaceById(target), null, ArrowDirection.ToDown);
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
			});
		}

		public override void Finish()
		{
			// The act number is sent before base.Finish runs.
			TutorialManager.SendAnalitics(2);
			base.Finish();
		}
	}
}
