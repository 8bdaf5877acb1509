/*
 * Drives campaign act 9 in the city, where the player builds the act's target buildings. While the
 * build queue is empty, the step points at the empty place for the current target. While something
 * is building, it points at the free-boost button instead. Places 6 and 10 are activated up front,
 * and the construction tab on them is forced to offer Tavern and Military Academy respectively.
 * Any cell whose building reaches level 1 or above moves the highlight to the next target. Once
 * the act is complete, opening the claim window finishes the step.
 */
using System.Collections.Generic;
using Flibustiers.Client.Assets.System.Core.Extensions;
using static Flibustiers.Client.Assets.System.Core.Game;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.Assets.System.Scripts.Components.State;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;
using System.Linq;
using UnityEngine;
using Flibustiers.Client.Assets.System.Core;

namespace BelneVo.Flibustiers.Client.Assets.System.Scripts.Components.Tutorial {

    public class CampaignTutorialAct_09 : CampaignTutorialStep {

        private bool _placesIsInited;

        /// <summary>
        /// The building the player is being guided to; None means the first remaining target from
        /// GetTargetsBuildBuildings is picked next.
        /// </summary>
        private BuildingType _targetBuilding = BuildingType.None;

        public CampaignTutorialAct_09(CampaignActState act, Lifetime lifetime) : base(lifetime) {
            _act = act;
            TryLockKingdomButton();
            CheckProgress();
            // These are the two place ids that OnUIAction maps to Tavern and Military Academy.
            var activatedPlaces = new List<int> {6, 10};
            city.ActivatePlaces(activatedPlaces);
            // A building reaching level 1 or above resets the target, so HighLightNextPlace moves
            // on to the next remaining one.
            State.City.ListenCityCellChange(lifetime, (cellId, state) => {
                if (state.Building.Level > 0) {
                    _targetBuilding = BuildingType.None;
                    HighLightNextPlace();
                    ProcessCity();
                }
            });
            LockBuildings();
        }

        private void TryLockKingdomButton() {
            // Unlike act 8, this keeps the kingdom button inactive until the act is Completed; a
            // null act leaves the button as it is.
            if (_act == null || _act.Status == CampaignItemStatus.Completed) {
                return;
            }
            Game.State.CityButtonsManager.SetButtonState(ButtonKind.BottomKingdom, CityButtonsManager.CityButtonState.Inactive);
        }

        public override void OnActUpdated(CampaignActState act) {
            _act = act;
            TryLockKingdomButton();
            if (IsComplete) {
                popup.Hide();
            }
            CheckProgress();
            LockBuildings();
        }

        public override void OnQuestUpdated(CampaignQuestState quest) {
            base.OnQuestUpdated(quest);
            if (IsComplete) {
                popup.Hide();
            }
            CheckProgress();
        }

        public override void OnTutorialAction(object obj) {
            if (obj is TutorialBigPopup) {
                return;
            }
            arrow.Hide(false);
            if (obj is CampaignQuestState) {
                var quest = (CampaignQuestState)obj;
                // Selecting a quest targets its building, but a place is highlighted only when no
                // building of that type exists yet.
                _targetBuilding = quest.Descriptor.Building.BuildingType;
                if (State.City.GetAllStateBuildingsByType(_targetBuilding).Count == 0) {
                    HighLightBuildingPlace(_targetBuilding);
                }
            }
            if (utils.IsAnchor(obj, TutorialAnchorKind.ButtonBoostFree)) {
                UI.Manager.CloseAll();
            }
        }

        public override void OnUIAction(UIActionKind kind, object obj) {
            arrow.Hide(false);
            popup.Hide();
            if (kind == UIActionKind.UIClosed) {
                _currentTab = null;
                ProcessCity();
            } else if (kind == UIActionKind.PopupOpened) {
                _currentTab = null;
            }

            if (kind == UIActionKind.TabOpened) {
                _currentTab = obj as Transform;

                // GeneralInfoTab is handled even after completion, whereas construction tabs are
                // handled only before it.
                if (obj is GeneralInfoTab) {
                    var uncompleted = GetTargetsBuildBuildings().Where(b => b.Level == 1).Select(b => b.BuildingType).ToList();
                    ProcessGeneralInfoTab(obj as GeneralInfoTab, uncompleted);
                }

                if (IsComplete) {
                    return;
                }

                if (obj is ConstructionTab) {
                    var uncompleted = GetTargetsBuildBuildings().Where(b => b.Level == 1).Select(b => b.BuildingType).ToList();
                    var tab = obj as ConstructionTab;
                    // Example: the construction tab on place 6 offers Tavern whatever targets
                    // remain; on any other place the first level-1 target is used.
                    if (tab.PlaceId == 6) {
                        uncompleted = new List<BuildingType> {BuildingType.Tavern};
                    }
                    if (tab.PlaceId == 10) {
                        uncompleted = new List<BuildingType> {BuildingType.MilitaryAcademy};
                    }
                    ProcessConstructionTab(obj as ConstructionTab, uncompleted.First());
                }
            }

            // After completion, the claim window opening is what finishes this step.
            if (IsComplete && kind == UIActionKind.TopWindowOpened && obj is CampaignActClaimWindow) {
                Finish();
            }
        }

        private void ProcessCity() {
            // Nothing is done while any UI controller is active, so hints never cover an open
            // window.
            if (UI.Manager.HasActiveController) {
                return;
            }
            if (!IsComplete) {
                popup.ShowSmallLocale("CampaignTut12_Text", PopupPosition.Upper);
                // A non-empty build queue takes priority, and the arrow points at the free button
                // instead of a building place.
                if (!State.City.CheckQueueIsEmpty()) {
                    FindFreeButton();
                }
                else if (_targetBuilding == BuildingType.None) {
                    HighLightNextPlace();
                }
                else {
                    HighLightBuildingPlace(_targetBuilding);
                }
            }
            else {
                popup.Hide();
            }
        }

        private void HighLightNextPlace() {
            // Takes the first remaining target; an empty list leaves _targetBuilding unchanged.
            var buildings = GetTargetsBuildBuildings();
            if (buildings.Count > 0) {
                _targetBuilding = buildings[0].BuildingType;
                HighLightBuildingPlace(_targetBuilding);
            }
        }

        private void HighLightBuildingPlace(BuildingType type) {
            // Returns quietly when the city has no cell for the type. Otherwise only that cell is
            // activated, and once activation completes it is animated and the arrow points at it.
            var cell = State.City.GetCellforBuilding(type);
            if (cell == null) {
                return;
            }
            var activatedPlaces = new List<int> { cell.Id };
            city.ActivatePlaces(activatedPlaces, false, () => {
                _placesIsInited = true;
                city.AnimateActivationPlace(cell.Id, false);
                arrow.Show(city.GetPlaceById(cell.Id));
            });
        }

        public override void CheckProgress() {
            // Progress here only re-locks buildings that are already completed.
            LockComletedBuildings();
        }

        public override void Finish() {
            // Sends the analytics value 9 before the base class finishes the step.
            TutorialManager.SendAnalitics(9);
            base.Finish();
        }
    }
}
