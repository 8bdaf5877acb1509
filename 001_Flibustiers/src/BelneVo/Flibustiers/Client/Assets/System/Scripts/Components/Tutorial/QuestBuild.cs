/*
 * Guides the player to build or upgrade one building type to a given level. The constructor picks
 * the target city cell once. It tries, in turn, a building of that type already upgrading from the
 * level below, then a lower-level building of that type, then a cell for a new one, then any cell
 * of that type. Start shows that cell, shows a progress popup if the upgrade is already running,
 * and subscribes the handlers for the step's Lifetime. The handlers point an arrow at the Build
 * button in the construction or general-info tab. They end the step when the player clicks
 * elsewhere, closes the UI, presses a build button, or the game state changes.
 */
using System.Linq;
using DG.Tweening.Core;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Scripts.Components.City;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;
using UnityTools.Threading;

namespace BelneVo.Flibustiers.Client.Assets.System.Scripts.Components.Tutorial
{
    public class QuestBuild : TutorialStep
    {
        /// <summary>
        /// Requested building type and target level; every cell search and tab check compares
        /// against it.
        /// </summary>
        private BuildingWithLevel _building;
        /// <summary>
        /// Chosen once by SetBuildingTarget; null means no cell was found, and Start then only
        /// shows an error and subscribes to nothing.
        /// </summary>
        private CityCellId cell;
        private bool _isUpgrade;
        /// <summary>
        /// True when the chosen cell is already upgrading to the requested level; Start then shows
        /// the progress popup instead of waiting for a build.
        /// </summary>
        private bool _inProgress;

        public QuestBuild(BuildingWithLevel building, Lifetime lifetime) : base(lifetime)
        {
            _building = building;
            SetBuildingTarget();
        }

        private void SetBuildingTarget()
        {
            // Example: for a target of level 3, a building of the same type at level 2 that is
            // currently upgrading matches, so the step points at it and skips every other search.
            var buildingsInProcess = Game.State.City.GetAllBuildingWithCells()
                .Where(b => b.Cell.State == BuildingCellState.Upgrading).ToList();
            if (buildingsInProcess.Count > 0)
            {
                foreach (var upgradingBuilding in buildingsInProcess)
                {
                    if (upgradingBuilding.Cell.Building.BuildingType == _building.BuildingType 
                        && upgradingBuilding.Cell.Building.Level == _building.Level - 1)
                    {
                        cell = upgradingBuilding.CellId;
                        _inProgress = true;
                        return;
                    }
                }
            }

            // Level 1 means a fresh build, so the upgrade search is skipped; otherwise the cell
            // becomes the first building of this type below the target level, in the order
            // GetAllBuildingWithCells returns them, or null if there is none.
            if (_building.Level > 1)
            {
                cell = Game.State.City.GetCellIdOfMaxLevelBuilding(_building.BuildingType);
                var havingSuchBuilding = Game.State.City.GetAllBuildingWithCells()
                    .Where(b => b.Cell.Building.BuildingType == _building.BuildingType 
                                && b.Cell.Building.Level < _building.Level).ToList();
                if (havingSuchBuilding.Count == 0)
                {
                    cell = null;
                }
                else
                {
                    cell = havingSuchBuilding[0].CellId;
                }
                _isUpgrade = cell != null;
            }

            // Fallback: a cell where a new building of this type can be placed.
            if (cell == null)
            {
                cell = Game.State.City.GetCellforBuilding(_building.BuildingType);
                _isUpgrade = false;
            }

            // Last fallback; cell can still be null after this, which Start handles.
            if (cell == null)
            {
                cell = Game.State.City.GetCellId(_building.BuildingType);
                _isUpgrade = true;
            }
        }

        public override void Start()
        {
            // The error is shown later through the dispatcher, and because of the return no
            // handler is subscribed, so the handlers below always see a non-null cell.
            if (cell == null)
            {
                UnityDispatcher.Instance.DispatchLater(()=>Game.UI.Manager.ShowError(I2.Loc.ScriptLocalization.Get("NoFreeCellsToBuild")));
                return;
            }
            // Closes every open window first, so the tabs that open next come from the player
            // tapping the shown building.
            Game.UI.Manager.CloseAll();
            utils.ShowBuilding(cell);

            if (_inProgress)
            {
                ShowProgressPopup();
            }

            // All three subscriptions live as long as Lifetime; any game state change ends the
            // step.
            Game.UI.Manager.SubscribeOnTutorialAction(Lifetime, OnTutorialAction);
            Game.UI.Manager.SubscribeOnUIAction(Lifetime, OnUIAction);
            Game.Manager.ListenStateChanged(Lifetime, Finish);
        }
        
        /// <summary>
        /// Clicks on the target cell's place or building keep the step alive; a click on any other
        /// place or building, the window exit, or either build button finishes it.
        /// </summary>
        public override void OnTutorialAction(object obj)
        {
            if (utils.IsAnchor(obj, TutorialAnchorKind.ButtonWndExit))
            {
                Finish();
                return;
            }

            if (obj is PlaceComponent)
            {
                var place = (PlaceComponent) obj;
                if (place.PlaceID == cell.Id)
                {
                    return;
                }
                Finish();
            }
            
            if (obj is BuildingComponent)
            {
                var building = (BuildingComponent) obj;
                if (building == Game.CityRoot.GetBuildingComponent(cell.Id))
                {
                    return;
                }
                Finish();
            }

            // Pressing Build, or Build for gold, completes the guidance, so the step ends.
            if (utils.IsAnchor(obj, TutorialAnchorKind.ButtonBuild) ||
                utils.IsAnchor(obj, TutorialAnchorKind.ButtonBuildForGold))
            {
                Finish();
            }
        }
        
        /// <summary>
        /// Closing the UI ends the step; each opened tab first hides the arrow, and only a
        /// construction or general-info tab places it again.
        /// </summary>
        public override void OnUIAction(UIActionKind kind, object obj)
        {
            if (kind == UIActionKind.UIClosed)
            {
                Finish();
                return;
            }
            
            if (kind == UIActionKind.TabOpened)
            {
                arrow.Hide();
                if (obj is ConstructionTab)
                {
                    ProcessConstructionTab(obj as ConstructionTab);
                    return;
                }
                if (obj is GeneralInfoTab)
                {
                    ProcessGeneralInfoTab(obj as GeneralInfoTab);
                    return;
                }
            }
        }
        
        private void ProcessConstructionTab(ConstructionTab tab)
        {
            // Prepares the construction tab for the requested type, then points an upward arrow at
            // its Build button.
            tab.InitForTutorial(_building.BuildingType);
            utils.TryFindButton(tab.transform, null, TutorialAnchorKind.ButtonBuild, ArrowDirection.ToUp);
        }

        private void ProcessGeneralInfoTab(GeneralInfoTab tab)
        {
            if (tab.BuildingType != _building.BuildingType)
            {
                // skip unrelated wnd
                return;
            }
            
            // When the tab shows this building's upgrade in progress, the popup replaces the arrow
            // because there is nothing left to press.
            var isUpgrading = tab.ContentType == ContentType.Upgrade && tab.WindowState == WindowState.Upgrading;
            if (isUpgrading)
            {
                ShowProgressPopup();
                return;
            }

            // With no Build button to point at, the step cannot continue and finishes.
            var famed = utils.TryFindButton(tab.transform, null, TutorialAnchorKind.ButtonBuild, ArrowDirection.ToUp);
            if (!famed)
            {
                Finish();
            }
        }
        
        public override void Finish()
        {
            // Overlays are hidden before the base finish so neither outlives the step.
            arrow.Hide();
            popup.Hide();
            base.Finish();
        }
    }
}
