/*
 * Guides the third campaign act, where the player completes several building quests in turn.
 * _currentQuest holds the quest being hinted. It comes from a clicked quest or, through
 * SetActiveNextQuest, from the first active quest after a quest update or when all UI closes
 * without one. ProcessCurrentQuest highlights the place for that quest's building and points at
 * it, while ProcessCity chooses between the empty-queue popups and the free boost button. A
 * cell-change listener, registered in the constructor for Lifetime, hides hints and reacts to
 * finished or newly timed buildings.
 */
using System.Collections.Generic;
using static Flibustiers.Client.Assets.System.Core.Game;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Linq;
using Flibustiers.Client.Assets.System.Core;

namespace BelneVo.Flibustiers.Client.Assets.System.Scripts.Components.Tutorial
{
	public class CampaignTutorialAct_03 : CampaignTutorialStep
	{
		private List<int> _places;
		private bool _placesIsInited;

		private CampaignQuestState _currentQuest;
		private PopupPosition mainPopupPosition { get { return global::Flibustiers.Client.Assets.System.Core.Game.IsPCVersion ? PopupPosition.Right : PopupPosition.Down; } }

		public CampaignTutorialAct_03(CampaignActState act, Lifetime lifetime) : base(lifetime)
		{
			_act = act;

			// Fixed place ids that HighLightPlaces activates alongside the quest's own cell.
			_places = new List<int>(){26, 28, 32};
			CheckProgress();

			State.City.ListenCityCellChange(Lifetime, (cellId, cell) =>
			{
				arrow.Hide();
				popup.Hide();
				
				if (cell.State == BuildingCellState.BuildingComplete)
				{
					if (Game.UI.Manager.GetCurrentTab() is GeneralInfoTab)
						Game.UI.Manager.CloseAll();
					
					CheckProgress();
				}
				
				//таймер появился
				if (cell.State == BuildingCellState.HaveBuildingTimer)
				{
					// When a build timer appears while the general info tab is open, the arrow is
					// sent to its free boost button.
					if (Game.UI.Manager.GetCurrentTab() is GeneralInfoTab)
						FindButtonInCoroutine(Game.UI.Manager.GetCurrentTab().transform, null, TutorialAnchorKind.ButtonBoostFree, ArrowDirection.ToUp);
				}
			});

			LockBuildings();
		}

		public override void OnActUpdated(CampaignActState act)
		{
			_act = act;
			
			if (IsComplete)
			{
				popup.Hide();
			}
			CheckProgress();
			LockBuildings();
			
			// Applied after LockBuildings, so an active current quest ends with its building type
			// marked available.
			if (_currentQuest != null && _currentQuest.Status == CampaignItemStatus.Active)
				SetBuildingAvailableState(_currentQuest.Descriptor.Building.BuildingType, true);
		}

		public override void OnQuestUpdated(CampaignQuestState quest)
		{
			base.OnQuestUpdated(quest);
			SetActiveNextQuest();
		}

		public override void OnTutorialAction(object obj)
		{
			// Clicks on the quest action button and on big popups leave the arrow and current
			// quest as they are.
			if (utils.IsAnchor(obj, TutorialAnchorKind.ButtonCampaignQuestAction))
			{
				return;
			}
			
			//все всплывашки пользуемся
			if (obj is TutorialBigPopup)
			{
				return;
			}
			
			arrow.Hide();
			if (utils.IsAnchor(obj, TutorialAnchorKind.ButtonBoostFree))
				Game.UI.Manager.CloseAll();

			// A quest passed in directly becomes the current quest, replacing the one
			// SetActiveNextQuest chose.
			if (obj is CampaignQuestState)
			{
				_currentQuest = obj as CampaignQuestState;
				ProcessCurrentQuest();
			}
		}

		public override void OnUIAction(UIActionKind kind, object obj)
		{
			arrow.Hide();
			popup.Hide();

			if (kind == UIActionKind.UIClosed)
			{
				_currentTab = null;
				// SetActiveNextQuest also calls ProcessCity, so in that case ProcessCity runs
				// twice.
				if (_currentQuest == null)
					SetActiveNextQuest();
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
					List<BuildingType> buildingTypes = GetTargetsBuildBuildings().Select(b => b.BuildingType).ToList();
						
					ProcessGeneralInfoTab(obj as GeneralInfoTab, buildingTypes);
				}

				if (IsComplete)
					return;
				
				if (obj is ConstructionTab)
				{
					// Example: with targets A at level 2 and B at level 1, only B remains; if a
					// build timer is already running on a B cell, the list is empty and no
					// construction hint is shown.
					List<BuildingType> buildingTypes = GetTargetsBuildBuildings().

					//запрет на 2-х уровневые. в таком случае коробка - слишком мелкая вещь. так что показываем просто левелку из квеста.
					Where(b => b.Level == 1).
						Select(b => b.BuildingType).
						ToList();

					//запрет на конструкцию, если она уже зафаршмачена в очередь.
					foreach (var timer in Timers.GetAllTimers().Where(t => t.TimerKind == TimerKind.BuildTimer))
					{
						CityCell cell = State.City.GetCellWithTimer(timer.Id);
						if (cell != null && buildingTypes.Contains(cell.Building.BuildingType))
							buildingTypes.Remove(cell.Building.BuildingType);
					}
					
					// Skipped if every target type is filtered out.
					if (buildingTypes.Count > 0)
						ProcessConstructionTab(obj as ConstructionTab, buildingTypes.First());
				}
			}
		}

		private void ProcessCity()
		{
			// No hints while any UI controller is active; they come back on the next UIClosed.
			if (Game.UI.Manager.HasActiveController)
				return;

			if (IsComplete)
				return;
			
			// An empty queue means nothing is building, so the player is told to build and the
			// quest place is highlighted; otherwise FindFreeButton is used.
			if (State.City.CheckQueueIsEmpty())
			{
				if (_currentQuest != null && _currentQuest.Descriptor.Building.BuildingType == BuildingType.Kollector)
					popup.ShowBigLocaleNoLock("CampaignTut13_Text");
				else
					popup.ShowBigLocaleNoLock("CampaignTut6_Text");
				
				if (_currentQuest != null)
					ProcessCurrentQuest();
				return;
			}
			
			FindFreeButton();
		}

		private void HighLightPlaces()
		{
			foreach (int placeId in _places)
			{
				city.ActivatePlace(placeId, false);
			}
		}
		
		private void ProcessHighLightBuildings()
		{
			if(IsComplete)
				return;
			
			int target = _places[0];

			city.ActivatePlaces(_places, _placesIsInited, () =>
			{
				_placesIsInited = true;
			});
		}

		private void ProcessCurrentQuest()
		{
			if (_currentQuest == null)
				return;

			if (_currentQuest.Descriptor.Building.BuildingType == BuildingType.Kollector)
			{
				SetBuildingAvailableState(BuildingType.Kollector, true);
				// Only Kollectors below level 2 qualify, and the first one found is the target;
				// with none, nothing is highlighted.
				var cells = State.City.GetAllBuildingWithCells().Where(c => c.Cell.Building.BuildingType == BuildingType.Kollector && c.Cell.Building.Level < 2).ToList();
				if (cells.Count == 0)
					return;
				
				// This local list shadows the _places field, which keeps its fixed ids.
				var _places = new List<int>(){cells[0].CellId.Id};
				city.ActivatePlaces(_places, _placesIsInited, () =>
				{
					arrow.Show(city.GetPlaceById(_places[0]), null, ArrowDirection.ToDown);
					_placesIsInited = true;
				});
			}
			else
			{
				//Ставим все остальные места, мало ли.
				HighLightPlaces();

				CityCellId cell = State.City.GetCellforBuilding(_currentQuest.Descriptor.Building.BuildingType);
				var _places = new List<int>(){cell.Id};
				city.ActivatePlaces(_places, _placesIsInited, () =>
				{
					arrow.Show(city.GetPlaceById(_places[0]), null, ArrowDirection.ToDown);
					_placesIsInited = true;
				});
			}
		}

		//Устанавливаем следующий доступный квест как текущий. Дальше идет фарш всех обработчиков
		private void SetActiveNextQuest()
		{
			// The first Active quest in ActiveQuests order is chosen; with none, the quest is
			// cleared and ProcessCurrentQuest returns at once.
			if (_act.ActiveQuests.Any(q => q.Status == CampaignItemStatus.Active))
				_currentQuest = _act.ActiveQuests.First(q => q.Status == CampaignItemStatus.Active);
			else
				_currentQuest = null;

			ProcessCurrentQuest();
			ProcessCity();
		}

		public override void CheckProgress()
		{
			// Unlike the first two acts, no build timer is tracked here, so checking progress only
			// re-locks completed buildings.
			LockComletedBuildings();
		}

		public override void Finish()
		{
			TutorialManager.SendAnalitics(3);
			base.Finish();
		}
	}
}
