/*
 * Drives a GUI tab that shows one building or research: its icon, description, level, requirements
 * for the next level, boost values and any running upgrade or demolition timer. One of the Open
 * overloads packs the target into a data object, and ActivateCore unpacks it into the shared
 * fields _contentType, _buildingType, _buildingCellId, _researchId and _nextLevel. ActivateCore
 * then chooses a state through CheckBuildingState or CheckResearchState and subscribes to city or
 * research changes. Later changes come back through Update_OnCityCellChanged and
 * Update_OnResearchesChanged, which refresh the same fields and panels. The [Bindable] properties
 * derive their display values from those fields, so RebindAll runs after the fields change.
 */
using Binding;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts;
using Flibustiers.Client.System.Scripts.Components;
using Flibustiers.Client.System.Scripts.Components.City;
using BelneVo.Flibustiers.Common;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.Descriptors;
using BelneVo.Flibustiers.Common.RequirementsSystem;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using I2.Loc;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
    /// <summary>
    /// Tab that shows construction, upgrade or research details for a single target, and reports
    /// that target to the tutorial through GetTutorialValue.
    /// </summary>
    public class GeneralInfoTab: ATab, ITutorialValueObject
    {
        [SerializeField]
        protected UpgradePanel _upgradePanel;
        [SerializeField]
        protected UpgradeBoostsPanel _boostsPanel;
        [SerializeField]
        protected TimerWidget _upgradeTimer;
        [SerializeField]
        protected ParticleSystem _splashEffect;
        [SerializeField]
        protected ParticleSystem _researchEffect;
        [SerializeField]
        protected ScrollRect _scroll;
        [SerializeField] protected RawImage _buildingPreviewImage;

        /// <summary>
        /// Filled for both building content types; for research, ActivateCore sets it to CityCore.
        /// </summary>
        protected BuildingType _buildingType;
        /// <summary>
        /// For Build, this is the cell where the building will be placed; for Upgrade, it is the
        /// cell that holds the building.
        /// </summary>
        protected CityCellId _buildingCellId;
        /// <summary>
        /// Set only for research content; ActivateCore leaves it unchanged for the building paths.
        /// </summary>
        protected ResearchId _researchId;
        protected ContentType _contentType;
        /// <summary>
        /// Usual, MaxLevel, Upgrading or Destroying; UpdateContent resets it to Usual before
        /// CheckLevelMax may raise it to MaxLevel.
        /// </summary>
        protected WindowState _windowState;
        /// <summary>
        /// Always one above the current level: 1 for a new construction, and level + 1 for an
        /// existing building or research.
        /// </summary>
        protected int _nextLevel;
        /// <summary>
        /// Level that closes the tab once the object reaches it; -1 or 0 turns that check off.
        /// </summary>
        protected int _requirementObjectLevel;

        [Bindable]
        protected AsyncSprite Icon
        {
            get
            {
                // Build content has no cell yet, so it loads the level 1 icon for the building
                // type; Upgrade loads the icon by cell.
                switch(_contentType)
                {
                    case ContentType.Build:
                        return IconPreloader.LoadIcon(_buildingType, 1);
                    case ContentType.Upgrade:
                        return IconPreloader.LoadIcon(_buildingCellId);
                    case ContentType.Research:
                        return IconPreloader.LoadPreviewIcon(Game.Data.GetDescriptorForResearch(_researchId.Id));
                    default:
                        return null;
                }
            }
        }
        /// <summary>
        /// Gold upgrades are offered only when no tutorial is running.
        /// </summary>
        [Bindable]
        private bool CanUpgradeByGold => !Game.TutorialManager.TutorialInProgress;
        [Bindable]
        protected string Description => _contentType == ContentType.Research ? Game.Data.GetDescriptorForResearch(_researchId.Id).GetLocalizedDescription() : _buildingType.GetFullLocalizedDescription();
        [Bindable]
        protected string LevelText
        {
            get
            {
                // Shows the current level out of the maximum. For example, research at level 2 has
                // _nextLevel 3 and shows 2 of its research maximum.
                switch(_contentType)
                {
                    case ContentType.Build:
                        // A building not yet constructed always shows level 0 of its maximum.
                        return string.Format(ScriptLocalization.LevelOfMax, 0, Game.Data.GetMaxLevel(_buildingType));
                    default:
                        // An Upgrade target at level 0 (_nextLevel 1) shows no level text.
                        if (_nextLevel <= 1 && _contentType == ContentType.Upgrade)
                            return string.Empty;
                        return string.Format(ScriptLocalization.LevelOfMax, _nextLevel - 1, _contentType == ContentType.Upgrade ? Game.Data.GetMaxLevel(_buildingType): Game.Data.GetMaxLevel(_researchId.Id));
                }
            }
        }
        [Bindable]
        protected string LevelOnlyText
        {
            get
            {
                // Shows the current level as a bare number, with the same empty cases as
                // LevelText.
                switch (_contentType)
                {
                    case ContentType.Build:
                        return string.Empty;
                    default:
                        if (_nextLevel <= 1 && _contentType == ContentType.Upgrade)
                            return string.Empty;
                        return (_nextLevel - 1).ToString();
                }
            }
        }
        [Bindable]
        protected string Progress
        {
            get
            {
                // For Upgrade content, shows demolition or construction while at level 0, or
                // otherwise the upgrade message with the target level _nextLevel.
                if (_contentType == ContentType.Upgrade)
                {
                    if (_windowState == WindowState.Destroying)
                        return ScriptLocalization.BuildingDeconstruction;
                    return _nextLevel <= 1 ? ScriptLocalization.BuildingConstruction : string.Format(ScriptLocalization.BuildingUpgradeMessage, _nextLevel);
                }
                // Every content type other than Upgrade falls through to the research upgrade
                // message.
                return string.Format(ScriptLocalization.ResearchUpgradeMessage, _nextLevel);
            }
        }
        [Bindable]
        protected string RewardsPanelTitle
        {
            get
            {
                return _windowState == WindowState.MaxLevel ? ScriptLocalization.MaxLevel : ScriptLocalization.RewardsPanelTitle;
            }
        }

        /// <summary>
        /// Current level, which is _nextLevel minus one.
        /// </summary>
        [Bindable]
        protected float SliderLevel => _nextLevel - 1;
        /// <summary>
        /// Always reads the research descriptor through _researchId, whatever the content type.
        /// </summary>
        [Bindable]
        protected float SliderMaxLevel => Game.Data.GetDescriptorForResearch(_researchId.Id).MaxLevel;
        /// <summary>
        /// Maps the level ratio onto 9 to 91. For example, level 5 of 10 gives 9 + 82 * 0.5 = 50.
        /// </summary>
        [Bindable]
        protected float SliderFill => 9 + 82 * (SliderLevel / SliderMaxLevel);
        [Bindable]
        protected bool IsDestroyingRightNow => _windowState == WindowState.Destroying;
        /// <summary>
        /// True once the target has at least level 1.
        /// </summary>
        [Bindable]
        protected bool IsBuilded => _nextLevel > 1;
        [Bindable(ReturnType = typeof(DemolishAvailability))]
        protected Enum DemolishState
        {
            get
            {
                // Demolition is hidden for research and construction, during an upgrade or
                // demolition, for indestructible types and while a tutorial runs.
                if (_contentType != ContentType.Upgrade
                    || _windowState == WindowState.Upgrading
                    || _windowState == WindowState.Destroying
                    || CityDescriptor.IndestructibleBuilding.Contains(_buildingType)
                    || Game.TutorialManager.TutorialInProgress)
                    return DemolishAvailability.Hidden;
                // A hospital can't be demolished while its heal queue has entries or when it is
                // the only hospital in the city.
                if (_buildingType == BuildingType.Hospital && (!Game.State.UserArmy.IsHealQueueEmpty() || Game.State.City.GetAllStateBuildingsByType(_buildingType).Count <= 1))
                    return DemolishAvailability.CantDestroyHospital;
                // The same rule applies to barracks, using the train queue.
                if (_buildingType == BuildingType.Barracks && (!Game.State.UserArmy.IsTrainQueueEmpty() || Game.State.City.GetAllStateBuildingsByType(_buildingType).Count <= 1))
                    return DemolishAvailability.CantDestroyBarracks;
                return DemolishAvailability.Visible;
            }
        }
        [Bindable(ReturnType = typeof(WindowState))]
        protected Enum InfoWindowState => _windowState;
        [Bindable(ReturnType = typeof(ContentType))]
        protected Enum WindowContentType => _contentType;
        [Bindable] protected bool DisableCanceling => Game.TutorialManager.TutorialInProgress;
        [Bindable] protected bool CityRootIsEnabled => Game.CityRoot != null && Game.CityRoot.gameObject.activeInHierarchy;
        public BuildingType BuildingType => _buildingType;
        public ContentType ContentType => _contentType;
        public ResearchId ResearchId => _researchId;
        public WindowState WindowState => _windowState;

        /// <summary>
        /// Opens the upgrade view for the cell that holds this building type; does nothing if the
        /// city returns no cell for it.
        /// </summary>
        public void Open(BuildingType buildingType)
        {
            var cell = Game.State.City.GetCellId(buildingType);
            if (cell == null) return;
            Open(cell);
        }
        /// <summary>
        /// Wraps the id in TabUpgradeData, the shape ActivateCore unpacks; the default -1 turns off
        /// the close-on-level check.
        /// </summary>
        public void Open(string researchId, int requirementObjectLevel = -1) => OpenWindow(new TabUpgradeData { Id = new ResearchId(researchId), RequirementObjectLevel = requirementObjectLevel });
        public void Open(CityCellId cellId, int requirementObjectLevel = -1) => OpenWindow(new TabUpgradeData { Id = cellId, RequirementObjectLevel = requirementObjectLevel });
        /// <summary>
        /// Opens the construction view for a building type that does not exist yet, using the
        /// place's id as the target cell.
        /// </summary>
        public void OpenForConstruction(BuildingType buildingType, PlaceComponent placeComponent)
        {
            var info = new BuildingConstructionInfo();
            info.cityCellId = new CityCellId { Id = placeComponent.PlaceID };
            info.buildingType = buildingType;
            OpenWindow(info);
        }

        /// <summary>
        /// Unpacks the open data into the tab's fields and chooses what to show. Data is either
        /// BuildingConstructionInfo, a TabUpgradeData, or a bare CityCellId or ResearchId.
        /// </summary>
        protected override void ActivateCore(object data)
        {
            // Scrolls the content back to the top each time the tab opens.
            _scroll.normalizedPosition = Vector2.up;
            ParentWindow.SetLocalizedTitle(_buildingType.GetLocalizedName());
            if (data is BuildingConstructionInfo)
            {
                var info = (BuildingConstructionInfo)data;
                // Construction always starts at _nextLevel 1 with no timer state.
                _contentType = ContentType.Build;
                _buildingType = info.buildingType;
                _nextLevel = 1;
                _windowState = WindowState.Usual;
                _upgradePanel.SetUpButtons(_buildingType);
                ShowBuildingRequirements();
                ParentWindow.SetLocalizedTitle(_buildingType.GetLocalizedName());
                _buildingCellId = info.cityCellId;
                // Shows the building on the city's render camera when the city root is active;
                // otherwise loads a separate preview.
                if (CityRootIsEnabled)
                    Game.CityRoot.RenderCamera.Show(_buildingCellId, _buildingType);
                else
                    BuildingPreview.LoadBuilding(_buildingType, _nextLevel);
                // The construction path rebinds itself and returns here, so it subscribes to no
                // change listeners.
                RebindAll();
                return;
            }
            var upgradeData = data as TabUpgradeData;
            // A bare id with no wrapper leaves _requirementObjectLevel at -1.
            var id = upgradeData != null ? upgradeData.Id : data;
            _requirementObjectLevel = upgradeData != null ? upgradeData.RequirementObjectLevel : -1;

            if (id is CityCellId)
            {
                var tempId = (CityCellId)id;
                CityCell cell = Game.State.City.GetCell(tempId);
                // An empty cell has nothing to show, so the UI steps back.
                if (cell.State == BuildingCellState.Empty)
                {
                    Game.UI.Manager.Back(true);
                    return;
                }
                BuildingWithLevel building = cell.Building;
                // These returns leave the fields unchanged; the level check may already have
                // closed the window.
                if (building == null || NeedGoBackInUIHistoryByDependenceBranch(building.Level))
                    return;
                _contentType = ContentType.Upgrade;
                _buildingType = building.BuildingType;
                _buildingCellId = tempId;
                // For example, a building at level 3 gets _nextLevel 4, so requirements and boosts
                // describe level 4.
                _nextLevel = building.Level + 1;
                _upgradePanel.SetUpButtons(_buildingCellId);
                // Checks the cell for a running timer before it falls back to showing
                // requirements.
                CheckBuildingState();
                ParentWindow.SetLocalizedTitle(_buildingType.GetLocalizedName());
                if (CityRootIsEnabled)
                    Game.CityRoot.RenderCamera.Show(_buildingCellId, _buildingType);
                else
                    BuildingPreview.LoadBuilding(_buildingType, _nextLevel);
            }
            // A separate check from the cell branch above, so each id type is tested on its own.
            if (id is ResearchId)
            {
                var tempId = (ResearchId)id;
                ResearchInfo research = Game.State.ResearchLab.GetResearch(tempId.Id);
                if (NeedGoBackInUIHistoryByDependenceBranch(research.Research.Level))
                    return;
                _contentType = ContentType.Research;
                _buildingType = BuildingType.CityCore;
                _researchId = tempId;
                _nextLevel = research.Research.Level + 1;
                _upgradePanel.SetUpButtons(_researchId);
                CheckResearchState();
                ParentWindow.SetLocalizedTitle(Game.Data.GetDescriptorForResearch(_researchId.Id).GetLocalizedName());
            }
            // Subscriptions are tied to the tab's Lifetime. Construction returned earlier and
            // subscribes to neither.
            switch (_contentType)
            {
                case ContentType.Research:
                    Game.State.ResearchLab.ListenResearchesChange(Lifetime, Update_OnResearchesChanged);
                    break;
                case ContentType.Upgrade:
                    Game.State.City.ListenCityCellChange(Lifetime, Update_OnCityCellChanged);
                    break;
            }
        }
        /// <summary>
        /// Rebuilds requirements and boosts for the non-timer state and finishes with RebindAll.
        /// Build content changes only the state and rebinds.
        /// </summary>
        protected void UpdateContent()
        {
            _windowState = WindowState.Usual;
            switch (_contentType)
            {
                case ContentType.Upgrade:
                    ShowBuildingRequirements();
                    break;
                case ContentType.Research:
                    // At max level there is no next level to validate, so the boosts are shown for
                    // the current level (_nextLevel - 1) with previous and next values equal.
                    if (CheckLevelMax(Game.Data.GetMaxLevel(_researchId.Id)))
                        _boostsPanel.Initialize(GetUpgradeResearchValueList(_researchId.Id, _nextLevel - 1, true));
                    else
                    {
                        // Validates against the current time for the next level, then shows that
                        // level's boosts with its XP and Influence rewards.
                        ValidationResult construction = Game.RequirementsManager.ValidateResearchRequirement(_researchId.Id, _nextLevel, Game.TimeSource.Now);
                        _upgradePanel.ShowRequirements(construction, _nextLevel);
                        ResearchLevelDescriptor nextResearchDescriptor = Game.Data.GetDescriptorForResearch(_researchId.Id, _nextLevel);
                        _boostsPanel.Initialize(GetUpgradeResearchValueList(_researchId.Id, _nextLevel, false), nextResearchDescriptor.XP, nextResearchDescriptor.Influence);
                    }
                    break;
                default:
                    break;
            }

            RebindAll();
        }
        /// <summary>
        /// The building counterpart of the research branch in UpdateContent: at max level it shows
        /// current-level boosts, otherwise requirements and next-level boosts.
        /// </summary>
        protected void ShowBuildingRequirements()
        {
            if (CheckLevelMax(Game.Data.GetMaxLevel(_buildingType)))
                _boostsPanel.Initialize(GetUpgradeBoostValueList(_buildingType, _nextLevel - 1, true));
            else
            {
                ValidationResult construction = Game.RequirementsManager.ValidateBuildingRequirements(_buildingType, _nextLevel, Game.TimeSource.Now);

                _upgradePanel.ShowRequirements(construction, _nextLevel);
                BuildingLevelDescriptor nextBuildingDescriptor = Game.Data.GetDescriptorForBuilding(_buildingType, _nextLevel);
                _boostsPanel.Initialize(GetUpgradeBoostValueList(_buildingType, _nextLevel, false), nextBuildingDescriptor.XP, nextBuildingDescriptor.Influence);
            }

        }
        /// <summary>
        /// Builds one row per boost kind of the nextLevel descriptor, pairing it with the level
        /// before, the max level and level 1.
        /// </summary>
        protected IEnumerable<UpgradeBoostValue> GetUpgradeBoostValueList(BuildingType buildingType, int nextLevel, bool isMaxLevel = false)
        {

            // At level 1 there is no previous level, so previous values come from a newly
            // constructed SimpleBoostValue.
            BuildingLevelDescriptor previousDescriptor = nextLevel == 1 ? null : Game.Data.GetDescriptorForBuilding(buildingType, nextLevel - 1);
            BuildingLevelDescriptor nextDescriptor = Game.Data.GetDescriptorForBuilding(buildingType, nextLevel);
            BuildingLevelDescriptor maxLevelDescriptor = Game.Data.GetDescriptorForBuilding(buildingType, Game.Data.GetMaxLevel(buildingType));
            BuildingLevelDescriptor minLevelDescriptor = Game.Data.GetDescriptorForBuilding(buildingType, 1);
            // In max-level mode, previous and next are the same descriptor, so each row shows no
            // change.
            if (isMaxLevel)
                previousDescriptor = nextDescriptor;

            var result = new List<UpgradeBoostValue>();
            foreach (var boost in nextDescriptor.Boosts)
            {
                SimpleBoostValue previousValue = previousDescriptor == null ? new SimpleBoostValue() : previousDescriptor.Boosts.Find(b => b.Kind == boost.Kind);
                SimpleBoostValue maxValue = maxLevelDescriptor.Boosts.Find(b => b.Kind == boost.Kind);
                SimpleBoostValue minValue = minLevelDescriptor.Boosts.Find(b => b.Kind == boost.Kind);
                // If level 1 lacks this boost kind, the max-level value is used as the minimum
                // too.
                if (minValue == null)
                    minValue = maxValue;
                // ValueMax is the larger of the level 1 and max-level values. IsDecremental marks
                // a boost that shrinks with level: for example, 10 at level 1 and 4 at the max
                // gives ValueMax 10 and IsDecremental true.
                result.Add(new UpgradeBoostValue {
                    NextLevel = nextLevel,
                    Kind = boost.Kind,
                    Value = previousValue == null ? 0 : previousValue.Value,
                    ValueNext = boost.Value,
                    ValueMax = maxValue == null ? 0 : (maxValue.Value > minValue.Value ? maxValue.Value : minValue.Value),
                    IsDecremental = maxValue.Value < minValue.Value
                });
            }
            
            // The capacity row is computed from the _buildingType and _nextLevel fields, not from
            // the arguments. At max level that passes a level above the maximum, which
            // GetCapacityBoost clamps.
            var capacityBoost = GetCapacityBoost(_buildingType, _nextLevel);
            if (capacityBoost != null)
                result.Add(capacityBoost);
            return result;
        }
        /// <summary>
        /// Returns a capacity row only for the five types listed below, judged by the _buildingType
        /// field; every other type gets null.
        /// </summary>
        protected UpgradeBoostValue GetCapacityBoost(BuildingType buildingType, int nextLevel, bool isMaxLevel = false)
        {
            bool is_avaliable_building = _buildingType == BuildingType.Warehouse ||
                                         _buildingType == BuildingType.ShipYard ||
                                         _buildingType == BuildingType.Palace ||
                                         _buildingType == BuildingType.Tavern ||
                                         _buildingType == BuildingType.Temple;
            if (!is_avaliable_building)
                return null;

            int maxLevel = Game.Data.GetMaxLevel(buildingType);
            // The previous descriptor is chosen before the clamp. For example, with a max of 10
            // and nextLevel 11, the previous level is 10 and next is clamped to 10, so both show
            // the max capacity.
            BuildingLevelDescriptor previousDescriptor = nextLevel == 1 ? null : Game.Data.GetDescriptorForBuilding(buildingType, nextLevel - 1);
            // Max level is less, nextLevel can be more than max, so we have to Mathf.Min(nextLevel, maxLevel);
            nextLevel = Mathf.Min(nextLevel, maxLevel);
            BuildingLevelDescriptor nextDescriptor = Game.Data.GetDescriptorForBuilding(buildingType, nextLevel);
            BuildingLevelDescriptor maxLevelDescriptor = Game.Data.GetDescriptorForBuilding(buildingType, maxLevel);
            if (isMaxLevel)
                previousDescriptor = nextDescriptor;

            // Capacity is never marked decremental, and its max is taken directly from the
            // max-level descriptor.
            return new CapacityBoostValue {
                Kind = BoostKind.Capacity,
                NextLevel = nextLevel,
                Building = buildingType,
                Value = previousDescriptor == null ? 0 : previousDescriptor.ResourceCapacity,
                ValueNext = nextDescriptor.ResourceCapacity,
                ValueMax = maxLevelDescriptor.ResourceCapacity,
                IsDecremental = false
            };

        }
        /// <summary>
        /// The research counterpart of GetUpgradeBoostValueList: ValueMax is just the max-level
        /// value, and no decremental flag is set.
        /// </summary>
        protected IEnumerable<UpgradeBoostValue> GetUpgradeResearchValueList(string researchId, int nextLevel, bool isMaxLevel = false)
        {
            ResearchLevelDescriptor previousDescriptor = nextLevel == 1 ? null : Game.Data.GetDescriptorForResearch(researchId, nextLevel - 1);
            ResearchLevelDescriptor nextDescriptor = Game.Data.GetDescriptorForResearch(researchId, nextLevel);
            ResearchLevelDescriptor maxLevelDescriptor = Game.Data.GetDescriptorForResearch(researchId, Game.Data.GetMaxLevel(researchId));
            if (isMaxLevel)
                previousDescriptor = nextDescriptor;
            var result = new List<UpgradeBoostValue>();
            foreach (var boost in nextDescriptor.Boosts)
            {
                // At research level 1, previous values come from a newly constructed
                // SimpleBoostValue, as in the building list.
                SimpleBoostValue previousValue = previousDescriptor == null ? new SimpleBoostValue() : previousDescriptor.Boosts.Find(b => b.Kind == boost.Kind);
                SimpleBoostValue maxValue = maxLevelDescriptor.Boosts.Find(b => b.Kind == boost.Kind);
                result.Add(new UpgradeBoostValue
                {
                    NextLevel = nextLevel,
                    Kind = boost.Kind,
                    Value = previousValue == null ? 0 : previousValue.Value,
                    ValueNext = (ulong)(boost.Kind == BoostKind.MonsterAttackLevelValue ? Game.Data.GetMonsterLevelByUnlockResearchId(_researchId.Id) : (long)boost.Value),
                    ValueMax = maxValue == null ? 0 : maxValue.Value,
                });
            }
            return result;
        }
        
        /// <summary>
        /// True when _nextLevel is past maxLevel. For example, level 10 of 10 gives _nextLevel 11,
        /// which switches the tab to MaxLevel and rebinds.
        /// </summary>
        protected bool CheckLevelMax(int maxLevel)
        {
            bool result = _nextLevel > maxLevel;
            if (result)
            {
                _windowState = WindowState.MaxLevel;
                RebindAll();
            }
            return result;
        }
        /// <summary>
        /// A running upgrade shows its timer and the next level's boosts without requirements.
        /// Demolition shows only the reversed timer. Any other cell state goes to UpdateContent.
        /// </summary>
        protected void CheckBuildingState()
        {
            CityCell cityCell = Game.State.City.GetCell(_buildingCellId);
            if (cityCell.State == BuildingCellState.Upgrading)
            {
                InitializeTimer(cityCell.TimerId);
                BuildingLevelDescriptor nextBuildingDescriptor = Game.Data.GetDescriptorForBuilding(_buildingType, _nextLevel);
                _boostsPanel.Initialize(GetUpgradeBoostValueList(_buildingType, _nextLevel, false), nextBuildingDescriptor.XP, nextBuildingDescriptor.Influence);
            }
            else if (cityCell.State == BuildingCellState.Deconstructing)
                InitializeTimer(cityCell.TimerId, false);
            else
                UpdateContent();
        }
        /// <summary>
        /// Same as CheckBuildingState for research, which has no demolition state.
        /// </summary>
        protected void CheckResearchState()
        {
            ResearchInfo info = Game.State.ResearchLab.GetResearch(_researchId.Id);
            if (info.State == ResearchState.Upgrading)
            {
                InitializeTimer(info.TimerId);
                ResearchLevelDescriptor nextBuildingDescriptor = Game.Data.GetDescriptorForResearch(_researchId.Id, _nextLevel);
                _boostsPanel.Initialize(GetUpgradeResearchValueList(_researchId.Id, _nextLevel, false), nextBuildingDescriptor.XP, nextBuildingDescriptor.Influence);
            }
            else
                UpdateContent();
        }
        /// <summary>
        /// A demolition timer runs with Inverse set, while an upgrade timer runs forward; RebindAll
        /// then refreshes the state-driven values.
        /// </summary>
        protected void InitializeTimer(TimerId timerId, bool upgrading = true)
        {
            _windowState = upgrading ? WindowState.Upgrading : WindowState.Destroying;
            _upgradeTimer.Initialize(timerId);
            _upgradeTimer.Inverse = !upgrading;
            RebindAll();
        }

        /// <summary>
        /// Receives every city cell change while an Upgrade is shown.
        /// </summary>
        protected virtual void Update_OnCityCellChanged(CityCellId сellID, CityCell cityCell)
        {
            // A change in another cell can change whether this building's requirements are met, so
            // only the requirements are revalidated.
            if (сellID.Id != _buildingCellId.Id)
            {
                // Checking whether building requirements are satisfied
                ValidationResult construction = Game.RequirementsManager.ValidateBuildingRequirements(_buildingType, _nextLevel, Game.TimeSource.Now);
                _upgradePanel.ShowRequirements(construction, _nextLevel);
                return;
            }
            // The building's cell became empty, for example after demolition, so the tab steps
            // back.
            if (сellID.Id == _buildingCellId.Id && cityCell.State == BuildingCellState.Empty)
            {
                Game.UI.Manager.Back(true);
                return;
            }
            switch (cityCell.State)
            {
                case BuildingCellState.Built:
                    // The close check runs before _nextLevel changes, so a tab opened for a
                    // required level closes once that level is reached.
                    if (NeedGoBackInUIHistoryByDependenceBranch(cityCell.Building.Level))
                        return;
                    _nextLevel = cityCell.Building.Level + 1;
                    UpdateContent();
                    if (CityRootIsEnabled)
                        Game.CityRoot.RenderCamera.Show(_buildingCellId, _buildingType);
                    else
                        BuildingPreview.LoadBuilding(_buildingType, _nextLevel);
                    // The splash plays only if one is assigned.
                    if (_splashEffect != null)
                    {
                        _splashEffect.Clear();
                        _splashEffect.Play(true);
                    }
                    break;
                case BuildingCellState.Upgrading:
                    // The timer id is read from the city state by cell id. Without a timer the tab
                    // keeps its current state.
                    TimerId upgradingTimerID = Game.State.City.GetCell(_buildingCellId).TimerId;
                    if (upgradingTimerID == null)
                        return;
                    InitializeTimer(upgradingTimerID);
                    break;
                case BuildingCellState.Deconstructing:
                    TimerId deconstructingTimerID = Game.State.City.GetCell(_buildingCellId).TimerId;
                    if (deconstructingTimerID == null)
                        return;
                    InitializeTimer(deconstructingTimerID, false);
                    break;
            }
        }
        /// <summary>
        /// Receives research changes while research content is shown. A change to a different
        /// research only revalidates requirements.
        /// </summary>
        protected void Update_OnResearchesChanged(ResearchInfo obj)
        {
            ResearchInfo info = Game.State.ResearchLab.GetResearch(_researchId.Id);
            if (!object.Equals(info, obj))
            {
                // Update Requirements
                ValidationResult construction = Game.RequirementsManager.ValidateResearchRequirement(_researchId.Id, _nextLevel, Game.TimeSource.Now);
                _upgradePanel.ShowRequirements(construction, _nextLevel);
                return;
            }
            switch (info.State)
            {
                // In the Constraint state the finished level is read again, content is refreshed
                // and the research effect plays.
                case ResearchState.Constraint:
                    if (NeedGoBackInUIHistoryByDependenceBranch(info.Research.Level))
                        return;
                    _nextLevel = info.Research.Level + 1;
                    UpdateContent();
                    _researchEffect.Clear();
                    _researchEffect.Play(true);
                    break;
                case ResearchState.Upgrading:
                    if (info.TimerId == null)
                        return;
                    InitializeTimer(info.TimerId);
                    break;
            }
        }
        
        /// <summary>
        /// Building content reports the building type to the tutorial, and research reports the
        /// research id string.
        /// </summary>
        public object GetTutorialValue()
        {
            switch (_contentType)
            {
                case ContentType.Build:
                    return _buildingType;
                case ContentType.Upgrade:
                    return _buildingType;
                case ContentType.Research:
                    return _researchId.Id;
                default:
                    return null;
            }
        }
        /// <summary>
        /// Opens the demolition popup for the shown cell.
        /// </summary>
        public void DestroyBuilding()
        {
            Game.UI.OpenPopup(PopupId.DestroyBuildingPopup, _buildingCellId);
        }

        /// <summary>
        /// Closes the parent window and returns true once the object has reached
        /// _requirementObjectLevel. For example, with a requirement of 5, reaching level 5 closes
        /// it. Callers stop their update when it returns true.
        /// </summary>
        protected bool NeedGoBackInUIHistoryByDependenceBranch(int currentObjectLevel)
        {
            if (_requirementObjectLevel > 0 && currentObjectLevel >= _requirementObjectLevel)
            {
                ParentWindow.CloseSelf();
                return true;
            }

            return false;
        }
        
        /// <summary>
        /// Open data for an existing target. Id holds a CityCellId or a ResearchId, and
        /// RequirementObjectLevel holds a level greater than 0 or -1 for none.
        /// </summary>
        protected class TabUpgradeData
        {
            public object Id;
            public int RequirementObjectLevel;
        }
        
        /// <summary>
        /// Open data for a new construction: the chosen place's cell and the building type.
        /// </summary>
        protected class BuildingConstructionInfo
        {
            public CityCellId cityCellId;
            public BuildingType buildingType;
        }
    }
}
