/*
 * Shows one worker queue slot for a boost kind. The build or research timer it is given is
 * resolved to the city cell or research behind it, which feeds the icon, name, level and
 * description bindings. Reading TimerValue also moves _processState between Boost, BoostForFree
 * and Finished as time runs down, so CurrentState reflects whatever the countdown getter last
 * computed. The buttons open the purchase shop, the general info window, the Academy, or a next
 * construction picked by OnRecomendedClick. Init sets the kind and timer and readies binding;
 * OnDisable releases it.
 */
using Binding;
using static Flibustiers.Client.Assets.System.Core.Game;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts;
using Flibustiers.Client.System.Scripts.Components.City;
using I2.Loc;
using BelneVo.Flibustiers.Common.Api;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class QueueTaskWidget: APropertyBindableBehaviour
{
    [Bindable(ReturnType = (typeof(ProcessState)))] private Enum CurrentState => _processState;
    [Bindable]
    private string ButtonTitle
    {
        get
        {
            // SecondBuild shows the Build label, SecondResearch shows Update, and every other kind
            // shows Upgrade.
            switch (_boostKind)
            {
                case BoostKind.SecondBuild: return ScriptLocalization.Build;
                case BoostKind.SecondResearch: return ScriptLocalization.Update;
                default: return ScriptLocalization.Upgrade;
            }                        
        }
    }
    [Bindable]
    private string TimerValue
    {
        get
        {
            // Without a timer the slot counts as finished and the countdown is blank.
            if (IsActive == false)
            {
                _processState = ProcessState.Finished;
                return string.Empty;
            }
            // Compares the remaining seconds with the free-boost threshold from the boosts bag.
            // Example with a threshold of 300: 600 seconds left gives Boost, 120 gives
            // BoostForFree, and 0 gives BoostForFree followed by Finished.
            if (_currentTimer.SecondsToFinish(TimeSource.Now) < State.BoostsBag.GetCurrentValue(BoostKind.FreeTimerValue))
            {
                // A full rebind runs only on the change into BoostForFree, not on every read.
                if (_processState != ProcessState.BoostForFree)
                {
                    _processState = ProcessState.BoostForFree;
                    RebindAll();
                }
                if (_currentTimer.SecondsToFinish(TimeSource.Now) <= 0)
                {
                    _processState = ProcessState.Finished;
                }
            }
            else
            {
                _processState = ProcessState.Boost;
            }
            return _currentTimer != null ? _currentTimer.SecondsToFinish(TimeSource.Now).ToTimerStr() : string.Empty;
        }
    }
    [Bindable]
    private AsyncSprite ActiveItemIcon
    {
        get
        {
            if (IsActive == false)
                return null;
            // Build timers resolve through the city cell holding the timer and research timers
            // through the research lab; other timer kinds have no icon.
            switch (_currentTimer.TimerKind)
            {
                case TimerKind.BuildTimer:
                    var cell = State.City.GetCellWithTimer(_currentTimer.Id);
                    if (cell == null)
                        return null;
                    return IconPreloader.LoadIcon(cell.Building.BuildingType, cell.Building.Level);
                case TimerKind.ResearchTimer:
                    var research = State.ResearchLab.GetResearchByTimer(_currentTimer.Id);      
                    var researchDescriptor = Data.GetDescriptorForResearch(research.Research.ResearchId);
                        
                    return IconPreloader.LoadPreviewIcon(researchDescriptor);
                default:
                    return null;
            }
        }
    }
    [Bindable]
    private string ActiveItemLevel
    {
        get
        {
            if (IsActive == false)
                return string.Empty;
            switch (_currentTimer.TimerKind)
            {
                case TimerKind.BuildTimer:
                    var cell = State.City.GetCellWithTimer(_currentTimer.Id);
                    if (cell == null)
                        return string.Empty;
                    int maxLevel = Data.GetMaxLevel(cell.Building.BuildingType);
                    // Fills the localized level-of-max pattern with the current level and the
                    // type's maximum level.
                    return string.Format(ScriptLocalization.LevelOfMax, cell.Building.Level, maxLevel);
                case TimerKind.ResearchTimer:
                    var research = State.ResearchLab.GetResearchByTimer(_currentTimer.Id);
                    int maxResearchLvl = Data.GetMaxLevel(research.Research.ResearchId);
                    return string.Format(ScriptLocalization.LevelOfMax, research.Research.Level, maxResearchLvl);
                default:
                    return string.Empty;
            }      
        }
    }

    [Bindable]
    public bool IsActive => _currentTimer != null;
    [Bindable]
    private string ActiveItemName
    {
        get
        {
            if (IsActive == false)
                return string.Empty;
            switch (_currentTimer.TimerKind)
            {
                case TimerKind.BuildTimer:
                    var cell = State.City.GetCellWithTimer(_currentTimer.Id);
                    if (cell == null)
                        return null;
                    return cell.Building.BuildingType.GetLocalizedName();
                case TimerKind.ResearchTimer:
                    var research = State.ResearchLab.GetResearchByTimer(_currentTimer.Id);
                    return Data.GetDescriptorForResearch(research.Research.ResearchId).GetLocalizedName();
                default:
                    return string.Empty;
            }
        }
    }

    [Bindable]
    private string TimerDescription
    {
        get
        {
            if (IsActive == false)
                return string.Empty;
            
            var defaultColor = Color.white;
            // The localized boost text is a format pattern that takes the colored name and the
            // target level.
            string unlocalizedTimerDescription = _currentTimer.TimerKind.GetLocalizedBoostDesc();

            switch (_currentTimer.TimerKind)
            {
                case TimerKind.BuildTimer:
                    var cell = State.City.GetCellWithTimer(_currentTimer.Id);
                    if (cell == null)
                        return string.Empty;

                    // A cell being deconstructed gets a fixed text. Otherwise the shown level is
                    // the next one, so a level 4 building reads 5.
                    return cell.State == BuildingCellState.BeingDeconstructed ? ScriptLocalization.BuildingDeconstruction : string.Format(unlocalizedTimerDescription, cell.Building.BuildingType.GetLocalizedName().GetColoredText(defaultColor),cell.Building.Level + 1);
                case TimerKind.ResearchTimer:

                    // When nothing is queued in the research lab, the description is left blank.
                    if (State.ResearchLab.CheckQueueIsEmpty())
                        return string.Empty;

                    var research = State.ResearchLab.GetResearchByTimer(_currentTimer.Id);
                    var researchDescriptor = Data.GetDescriptorForResearch(research.Research.ResearchId);
                    return string.Format(unlocalizedTimerDescription, researchDescriptor.GetLocalizedName().GetColoredText(defaultColor), research.Research.Level + 1);
                default:
                    return string.Empty;
            }
        }
    }
    
    private ProcessState _processState;
    private TimerInfo _currentTimer;
    private BoostKind _boostKind;
    
    private string _headerText = string.Empty;

    public void Init(BoostKind kind, TimerInfo timer)
    {
        _boostKind = kind;
        _currentTimer = timer;
        // A slot without a timer starts Empty; a slot with a timer starts at Boost until
        // TimerValue is first read.
        _processState = _currentTimer != null ? ProcessState.Boost : ProcessState.Empty;
        MakeBindReadyAndRebindAll();
    }

    private void OnDisable()
    {
        // Binding is released whenever the object is disabled, and Init readies it again.
        MakeBindUnready();
    }

    public void OnBoostClick_ShowTimeBoostShop()
    {
        // Opens the shop with this slot's timer Id, whereas the worker purchase below passes the
        // boost kind.
        UI.GetTab<PurchaseShopItemsTab>(WindowId.PurchaseShopItems).Open(_currentTimer.Id);
    }

    public void OnBuyClick_SecondWorker()
    {
        UI.GetTab<PurchaseShopItemsTab>(WindowId.PurchaseShopItems).Open(_boostKind);
    }

    public void OnRecomendedClick()
    {
        // Only SecondBuild and SecondResearch have a case; any other kind does nothing.
        switch (_boostKind)
        {
            case BoostKind.SecondBuild:
                TaskQueueTab currentTabParent = gameObject.GetComponentInParent<TaskQueueTab>();
                // Inside a TaskQueueTab that already targets a cell, only the general information
                // window is opened.
                if (currentTabParent != null && currentTabParent.RelativeCellId != null)
                {
                    UI.GetTab(WindowId.GeneralInformation).Open();
                    return;
                }

                // First choice: an empty cell with no live timer whose fixed building is None
                // (anything may be built) or whose level 1 requirements are met.
                List<CityCell> emptyCells = State.City.GetEmptyCityCells().FindAll(
                    c => c.TimerId == null || Timers.GetTimerInfo(c.TimerId) == null);

                // A timer Id whose timer info is gone counts as free. The first qualifying empty
                // cell in list order is stored as the last place and then offered in the
                // construction window.
                if (emptyCells.Count > 0)
                {
                    CityCellId cellId = State.City.GetCellId(emptyCells.First());

                    PlaceComponent recomendedPlaceComponent = Flibustiers.Client.Assets.System.Core.Game.CityRoot.GetPlaceComponent(cellId.Id);
                    bool isFounded = false;
                    foreach (CityCell cell in emptyCells)
                    {
                        cellId = State.City.GetCellId(cell);

                        recomendedPlaceComponent = Flibustiers.Client.Assets.System.Core.Game.CityRoot.GetPlaceComponent(cellId.Id);

                        isFounded = recomendedPlaceComponent.ExactBuilding == BuildingType.None ||
                                    RequirementsManager.ValidateBuildingRequirements(recomendedPlaceComponent.ExactBuilding, 1, TimeSource.Now).AreRequirementsSatisfied;
                        if (isFounded)
                            break;
                    }

                    if (isFounded)
                    {
                        Flibustiers.Client.Assets.System.Core.Game.CityRoot.SetLastPlaceInfo(recomendedPlaceComponent.PlaceID, recomendedPlaceComponent.transform.position);
                        UI.GetTab<ConstructionTab>(WindowId.ConstructionWindow).Open(recomendedPlaceComponent);
                        return;
                    }
                }

                // Fallback: choose an existing building with no live timer to upgrade.
                List<BuildingType> buildingPriorities = Data.GetBuildingPriorities();

                List<BuildingWithCell> buildingsWithoutTimer = State.City.GetAllBuildingWithCells().FindAll(
                    b => b.Cell.TimerId == null ||
                         Timers.GetTimerInfo(b.Cell.TimerId) == null);

                // Narrows the candidate in steps: any idle building, then the first at the lowest
                // level, then the best by priority among lowest-level buildings whose next level
                // meets requirements. Example: at lowest level 2, types X and Y can both upgrade;
                // X is at priority index 3 and Y is absent, so X wins.
                BuildingWithCell candidat = null;
                if (buildingsWithoutTimer.Count > 0)
                {
                    candidat = buildingsWithoutTimer.First();
                }

                // Min throws on an empty sequence, hence the guard; with no idle buildings
                // minLevel is 0 and the later lists stay empty.
                int minLevel = buildingsWithoutTimer.Count > 0 ? buildingsWithoutTimer.Min(b => b.Cell.Building.Level) : 0;

                List<BuildingWithCell> buildingsWithMinLevel = buildingsWithoutTimer.FindAll(
                        b => b.Cell.Building.Level == minLevel);

                if (buildingsWithMinLevel.Count > 0)
                {
                    candidat = buildingsWithMinLevel.First();
                }

                List<BuildingWithCell> buildingsWithFullfiledRequirement = new List<BuildingWithCell>();

                foreach (var building in buildingsWithMinLevel)
                {
                    // Requirements are checked for the next level, Level + 1.
                    var validBuild = RequirementsManager.ValidateBuildingRequirements(building.Cell.Building.BuildingType, building.Cell.Building.Level + 1, TimeSource.Now);
                    if(validBuild.AreRequirementsSatisfied)
                    {
                        buildingsWithFullfiledRequirement.Add(building);
                    }
                }

                if (buildingsWithFullfiledRequirement.Count > 0)
                {
                    // The building with the smallest priority position is chosen; types missing
                    // from the priority list come last.
                    candidat = buildingsWithFullfiledRequirement.OrderBy(b =>
                    {
                        int index = buildingPriorities.IndexOf(b.Cell.Building.BuildingType);
                        return index < 0 ? int.MaxValue : index;
                    }).First();
                
                }
                
                // Null only when no building is idle, in which case an error message is shown
                // instead of a window.
                if (candidat == null)
                {
                    UI.Manager.ShowError(ScriptLocalization.Get("SecondBuilderNothingToBuild"));
                }
                else
                {
                    UI.GetTab<GeneralInfoTab>(WindowId.GeneralInformation).Open(candidat.CellId);
                }

                break;
            case BoostKind.SecondResearch:
                // Research recommendations open in the highest-level Academy.
                var cellId2 = State.City.GetCellIdOfMaxLevelBuilding(BuildingType.Academy);
                UI.GetTab<ResearchCategoriesTab>(WindowId.Academy, 1).Open(cellId2);
                break;
            
        }
    }

    public void OnIconClick()
    {
        // Icon clicks do nothing for an empty slot.
        if (IsActive == false)
        {
            return;
        }
        switch (_boostKind)
        {
            case BoostKind.SecondBuild:
                var cell = State.City.GetCellWithTimer(_currentTimer.Id);
                if (cell != null)
                {
                    UI.GetTab<GeneralInfoTab>(WindowId.GeneralInformation).Open(State.City.GetCellId(cell));
                }
                break;
            case BoostKind.SecondResearch:
                // SecondResearch opens the general info window by research Id rather than by cell.
                var researchInfo = State.ResearchLab.GetResearchByTimer(_currentTimer.Id);
                UI.GetTab<GeneralInfoTab>(WindowId.GeneralInformation).Open(researchInfo.Research.ResearchId);
                break;
        }
    }

    public void OnBoostFreeClick()
    {
        // A successful free boost marks the slot Finished and rebinds it; a failed result leaves
        // the state unchanged.
        Rpc.FreeBoostTimer(_currentTimer.Id).Then((res) =>
        {
            if (res.Result)
            {
                _processState = ProcessState.Finished;
                RebindAll();
            }
        });
        
    }
}
