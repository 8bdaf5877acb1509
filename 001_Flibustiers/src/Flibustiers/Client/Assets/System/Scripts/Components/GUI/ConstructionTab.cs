/*
 * Drives the construction tab for one city place by listing the buildings that may be built there,
 * filling a snapping scroll list with them, and showing details for the selected building. The
 * details are the upgrade buttons, the level-1 requirements, the boost and capacity values, a 3D
 * preview and the window title. The selection changes when an item is clicked, which also drags
 * the scroll to it, or when the scroll finishes snapping to a different child. The selection is
 * stored in _selectedBuilding, and ShowBuildingInfo updates it only after the preview has been
 * compared with the old value.
 */
using System.Collections.Generic;
using System.Linq;
using Flibustiers.Client.System.Scripts.Components.City;
using Flibustiers.Client.System.Core.Extensions;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.RequirementsSystem;
using UnityEngine;
using UnityEngine.UI;
using Flibustiers.Client.Assets.System.Core;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
    public class ConstructionTab : AnItemsTab
    {
        [SerializeField]
        private UpgradePanel _upgradePanel;

        [SerializeField]
        private UpgradeBoostsPanel _boostsPanel;

        [SerializeField]
        private BuildTabItem _itemPrefab;

        [SerializeField]
        private ScrollSnapConstructionTab _scrollSnap;

        private PlaceComponent _placeComponent;

        private List<BuildingType> _listToShow;

        /// <summary>
        /// Starts as None so the first ShowBuildingInfo call always differs from it and builds
        /// the 3D preview.
        /// </summary>
        private BuildingType _selectedBuilding = BuildingType.None;        

        [Binding.Bindable]
        private string SelectedBuildingName { get { return _selectedBuilding.GetLocalizedName(); } }

        [Binding.Bindable]
        private string SelectedBuildingDesc { get { return _selectedBuilding.GetLocalizedDescription(); } }

        [Binding.Bindable]
        private bool ShowBuildingSelector { get; set; }

        /// <summary>
        /// -1 while no place has been assigned.
        /// </summary>
        public int PlaceId { get { return _placeComponent == null ? -1 : _placeComponent.PlaceID; } }

        public void Open(PlaceComponent sender)
        {
            OpenWindow(sender);
        }

        protected override void ActivateCore(object data)
        {
            // Any other payload leaves the tab as it was before.
            if( !(data is PlaceComponent))
                return;

            _placeComponent = (PlaceComponent) data;

            List<BuildingDescriptor> allBuildingDescriptors = Game.Data.GetAllBuildingDescriptors();

            _listToShow = new List<BuildingType>();

            // A place bound to one exact building offers only that building; otherwise every
            // descriptor for the matching slot is offered.
            if(_placeComponent.ExactBuilding != BuildingType.None)
            {
                _listToShow.Add(_placeComponent.ExactBuilding);
            }
            else
            {
                // Slot values sit one above place type values, e.g. a place type of 0 matches
                // descriptors whose slot is 1.
                List<BuildingDescriptor> slotBuildingDescriptors = allBuildingDescriptors.FindAll(d => (int)d.Slot == (int)_placeComponent.PlaceType + 1);
                slotBuildingDescriptors.ForEach(i => _listToShow.Add(i.BuildingType));

                if(Game.CityRoot.IsBuildingAlreadyExist(BuildingType.Fabric))
                    _listToShow.Remove(BuildingType.Fabric);
            }

            // The selector is shown only when there is more than one building to choose from.
            ShowBuildingSelector = _listToShow.Count > 1;

            ClearContainer(_itemsContainer);

            FillItems(_itemsContainer, _itemPrefab, _listToShow, OnItemFilled);

            // Worked values: 5 items give index 2, the true centre; 4 items give index 2, the
            // right-hand of the two middle items; 1 item gives 0. The list must not be empty, or
            // the indexing below throws.
            int snapPosition = Mathf.FloorToInt(_listToShow.Count / 2f); // center item in scroll view

            // Resetting here forces the 3D preview to rebuild on every activation, even when the
            // same building as last time is selected.
            _selectedBuilding = BuildingType.None;
            ShowBuildingInfo(_listToShow[snapPosition]);
            SetStartSnapPosition(snapPosition);
            
            // During a tutorial the UI manager is told the tab opened, but only when it is not
            // reached by moving forward through history.
            if(Game.TutorialManager.TutorialInProgress && !HistoryMovingForward)
            {
                Game.UI.Manager.NotifyOnUIAction(UIActionKind.TabOpened, this);
            }
        }

        private void SetStartSnapPosition(int id)
        {
            _scrollSnap.SetScrollPosition(id);
        }
        
        public void InitForTutorial(BuildingType buildingType)
        {
            _listToShow = new List<BuildingType>() { buildingType };

            ClearContainer(_itemsContainer);

            FillItems(_itemsContainer, _itemPrefab, _listToShow, OnItemFilled);

            // _selectedBuilding is not reset here, so if it already equals buildingType the 3D
            // preview is not rebuilt.
            ShowBuildingInfo(buildingType);

            SetStartSnapPosition(0);
        }

        private void OnItemFilled(BuildTabItem item, BuildingType building)
        {
            item.Initialize(building);
            // At fill time the selection is usually still None, so the highlight is applied later
            // by UpdateSelection.
            item.SetSelected(building == _selectedBuilding);
            item.onButtonclick = selectedBuilding =>
                                 {
                                     ShowBuildingInfo(selectedBuilding);
                                     SetSnapPosition();
                                 };
            item.gameObject.SetActive(true);
        }

        private void UpdateSelection()
        {
            List<BuildTabItem> itemsList = new List<BuildTabItem>();
            _itemsContainer.GetComponentsInChildren(itemsList);

            foreach(BuildTabItem item in itemsList)
            {
                item.SetSelected(item.Building == _selectedBuilding);
            }
        }

        private void ShowBuildingInfo(BuildingType buildingType)
        {
            _upgradePanel.SetUpButtons(buildingType);
            // This must run before _selectedBuilding is assigned, because Init3DPreview skips the
            // work when the building equals the previous selection.
            Init3DPreview(buildingType);

            // Requirements, descriptor and boosts are all taken for level 1, since the tab deals
            // with new construction.
            ValidationResult validateResult = Game.RequirementsManager.ValidateBuildingRequirements( buildingType, 1, Game.TimeSource.Now );
            _upgradePanel.ShowRequirements( validateResult, 1 );

            BuildingLevelDescriptor nextLevel = Game.Data.GetDescriptorForBuilding(buildingType, 1);

            _boostsPanel.Initialize(GetUpgradeBoostValueList(buildingType, 1), nextLevel.XP, nextLevel.Influence);

            _selectedBuilding = buildingType;

            // The title has two lines: the localized tab title, then the building name in white.
            string title = string.Format("{0}\n{1}", I2.Loc.ScriptLocalization.ConstructionTabTitle, _selectedBuilding.GetLocalizedName().GetColoredText(Color.white));
            ParentWindow.SetLocalizedTitle(title);

            UpdateSelection();

            RebindAll();
        }

        private void SetSnapPosition()
        {
            if(_scrollSnap != null)
            {
                // Every child of the container must carry a BuildTabItem, or GetComponent returns
                // null and the lookup throws.
                Transform targetItem = _itemsContainer.GetChildren().FirstOrDefault(i => i.GetComponent<BuildTabItem>().Building == _selectedBuilding);
                _scrollSnap.DragTo(targetItem);
            }
        }

        private void Init3DPreview(BuildingType building)
        {
            if(_selectedBuilding == building)
                return;

            // With the city active, the preview is rendered by the city camera at this place's
            // cell; otherwise a standalone level-1 model is loaded.
            bool isCityLoaded = Game.CityRoot != null && Game.CityRoot.gameObject.activeInHierarchy;

            if(isCityLoaded)
            {
                Game.CityRoot.RenderCamera.Show( new CityCellId( _placeComponent.PlaceID ), building );
            }
            else
            {
                BuildingPreview.LoadBuilding(building, 1);
            }
        }

        private IEnumerable<UpgradeBoostValue> GetUpgradeBoostValueList(BuildingType buildingType, int nextLevel, bool isMaxLevel = false)
        {
            // For level 1 there is no current level, so every current Value becomes 0.
            BuildingLevelDescriptor currentLevel = nextLevel == 1 ? null : Game.Data.GetDescriptorForBuilding(buildingType, nextLevel - 1);

            BuildingLevelDescriptor nextLevelDescriptor = Game.Data.GetDescriptorForBuilding(buildingType, nextLevel);

            BuildingLevelDescriptor maxLevelDescriptor = Game.Data.GetDescriptorForBuilding(buildingType, Game.Data.GetMaxLevel(buildingType));

            BuildingLevelDescriptor firstLevelDescriptor = Game.Data.GetDescriptorForBuilding(buildingType, 1);

            if(isMaxLevel)
                currentLevel = nextLevelDescriptor; // for show max values correctly

            List<UpgradeBoostValue> values = new List<UpgradeBoostValue>();

            foreach(SimpleBoostValue v in nextLevelDescriptor.Boosts)
            {
                // A kind missing from the current level falls back to an empty value, or to 0 when
                // there is no current level at all.
                SimpleBoostValue currentValue = currentLevel == null ? new SimpleBoostValue() : currentLevel.Boosts.Find(b => b.Kind == v.Kind);
                SimpleBoostValue maxValue = maxLevelDescriptor.Boosts.Find(b => b.Kind == v.Kind);
                // When level 1 lacks the kind, the max-level value stands in, so the comparison
                // below sees no change.
                SimpleBoostValue firstValue = firstLevelDescriptor.Boosts.Find(b => b.Kind == v.Kind) ?? maxValue;

                var newValue = new UpgradeBoostValue
                               {
                                   NextLevel = nextLevel,
                                   Kind = v.Kind,
                                   Value = currentValue != null ? currentValue.Value : 0u,
                                   ValueNext = v.Value,
                                   ValueMax = maxValue != null ? maxValue.Value > firstValue.Value ? maxValue.Value : firstValue.Value : 0u,
                                   IsDecremental = maxValue != null && (maxValue.Value < firstValue.Value)
                               };

                values.Add(newValue);
            }

            UpgradeBoostValue capacity = GetCapacityBoost(buildingType, nextLevel);

            if(capacity != null)
                values.Add(capacity);

            return values;
        }

        protected UpgradeBoostValue GetCapacityBoost(BuildingType buildingType, int nextLevel, bool isMaxLevel = false)
        {
            // Only these five building types get a capacity row; every other type returns null and
            // no row is added.
            bool showCapacities = buildingType == BuildingType.Warehouse ||
                                  buildingType == BuildingType.Fortress ||
                                  buildingType == BuildingType.Brewery ||
                                  buildingType == BuildingType.Foundry ||
                                  buildingType == BuildingType.ShipYard;

            if(!showCapacities)
                return null;

            int maxLevel = Game.Data.GetMaxLevel( buildingType );

            BuildingLevelDescriptor currentLevel = nextLevel == 1 ? null : Game.Data.GetDescriptorForBuilding(buildingType, nextLevel - 1);

            // The requested level is capped at the building's max level before its descriptor is
            // read.
            nextLevel = Mathf.Min(nextLevel, maxLevel);
            BuildingLevelDescriptor nextLevelDescriptor = Game.Data.GetDescriptorForBuilding(buildingType, nextLevel);
            BuildingLevelDescriptor maxLevelDescriptor = Game.Data.GetDescriptorForBuilding(buildingType, maxLevel);

            if(isMaxLevel)
                currentLevel = nextLevelDescriptor; // for show max values correctly

            return new CapacityBoostValue
                   {
                       Kind = BoostKind.Capacity,
                       NextLevel = nextLevel,
                       Building = buildingType,
                       Value = currentLevel == null ? 0u : currentLevel.ResourceCapacity,
                       ValueNext = nextLevelDescriptor.ResourceCapacity,
                       ValueMax = maxLevelDescriptor.ResourceCapacity,
                       IsDecremental = false
                   };
        }

        public void OnSnapFinish(Transform child)
        {
            BuildingType building = child.GetComponent<BuildTabItem>().Building;

            // The snap that follows a click lands on the already selected building, so the details
            // are not rebuilt twice.
            if(building != _selectedBuilding)
            {
                ShowBuildingInfo( building );
            }
        }
    }
}
