/*
 * Guides the player to train one combat unit. The constructor reads the unit's item kind to choose
 * the Menagerie for beasts or the Barracks otherwise. It picks that building's highest-level cell,
 * or a cell for building one, and flags the step as in progress when the unit is already in the
 * regular or beast training queue. Start closes all UI, shows the cell, shows the progress popup
 * if needed, and subscribes the handlers. The handlers move the arrow from the building's info tab
 * to the troops tab, then to the unit's item, then to the Train button. A train or gold click,
 * unrelated clicks or tabs, closing the UI after a tab opened, or a state change end the step.
 */
using System.Collections.Generic;
using System.Linq;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs;
using Flibustiers.Client.System.Scripts.Components.City;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;

namespace BelneVo.Flibustiers.Client.Assets.System.Scripts.Components.Tutorial
{
    public class QuestTrain : TutorialStep
    {        
        /// <summary>
        /// Unit id as text; it is compared both with CombatUnitType.Name in the training queues and
        /// with the tutorial values of the tab items.
        /// </summary>
        private string _unitId;
        private CityCellId cell;
        private BuildingType buildingTarget;
        private bool _isBeasts;
        private bool _inProgress;
        /// <summary>
        /// Set by the first TabOpened, so a UIClosed event before any tab opens does not end the
        /// step.
        /// </summary>
        private bool _tabsOpened;
        
        public QuestTrain(string unitId, Lifetime lifetime) : base(lifetime)
        {
            _unitId = unitId;       
            SetTutorialTarget();
        }

        private void SetTutorialTarget()
        {
            // Example: an id whose ItemKind is Beasts targets the Menagerie; any other kind
            // targets the Barracks.
            var id = new ItemId(_unitId);
            _isBeasts = id.Kind == ItemKind.Beasts;
            buildingTarget = _isBeasts ? BuildingType.Menagerie : BuildingType.Barracks;
            
            // Prefers the highest-level existing building; only without one does it fall back to a
            // cell for a new building.
            cell = Game.State.City.GetCellIdOfMaxLevelBuilding(buildingTarget);
            if (cell == null)
            {
                cell = Game.State.City.GetCellforBuilding(buildingTarget);
            }

            _inProgress = Game.State.UserArmy.Training.Any(t => t.CombatUnitType.Name == _unitId);
            // Both queues are checked, and |= keeps the flag set if the first one matched.
            _inProgress |= Game.State.UserArmy.BeastTraining.Any(t => t.CombatUnitType.Name == _unitId);
        }

        public override void Start()
        {
            Game.UI.Manager.CloseAll();
            utils.ShowBuilding(cell);

            if (_inProgress)
            {
                ShowProgressPopup();
            }
            Game.UI.Manager.SubscribeOnTutorialAction(Lifetime, OnTutorialAction);
            Game.UI.Manager.SubscribeOnUIAction(Lifetime, OnUIAction);
            Game.Manager.ListenStateChanged(Lifetime, Finish);
        }

        public override void OnTutorialAction(object obj)
        {
            if (utils.IsAnchor(obj, TutorialAnchorKind.ButtonWndExit))
            {
                Finish();
                return;
            }
            
            // Clicks on the target cell's place or building keep the step; any other place or
            // building finishes it.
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

            // Pressing Train or Build for gold completes the guidance.
            if (utils.IsAnchor(obj, TutorialAnchorKind.ButtonTrain))
            {
                Finish();
            }
            
            if (utils.IsAnchor(obj, TutorialAnchorKind.ButtonBuildForGold))
            {
                Finish();
            }
        }
        
        public override void OnUIAction(UIActionKind kind, object obj)
        {
            if (kind == UIActionKind.UIClosed)
            {
                if (_tabsOpened)
                {
                    Finish();
                }
                return;
            }
            
            // Every opened tab hides the arrow first; only a recognised tab places it again.
            if (kind == UIActionKind.TabOpened)
            {
                _tabsOpened = true;
                arrow.Hide(false);
                // Opening the construction tab ends this step at once.
                if (obj is ConstructionTab)
                {
                    Finish();
                    return;
                }
                if (obj is GeneralInfoTab)
                {
                    ProcessGeneralInfoTab(obj as GeneralInfoTab);
                    return;
                }
                if (obj is TroopsTab)
                {
                    ProcessTroopsTab(obj as TroopsTab);
                    return;
                }
                if (obj is Menagerie_TroopsTab)
                {
                    // Menagerie_TroopsTab goes through the same AnItemsTab handling as the
                    // barracks TroopsTab.
                    ProcessTroopsTab(obj as Menagerie_TroopsTab);
                    return;
                }
                if (obj is CombatUnitInfo)
                {
                    ProcessCombatUnitInfo(obj as CombatUnitInfo);
                    return;
                }
            }
            
            // Action kinds other than UIClosed and TabOpened, and unlisted tabs, finish the step.
            Finish();
        }

        private void ProcessGeneralInfoTab(GeneralInfoTab tab)
        {
            // On the target building's info tab, the arrow points at its troops tab header, using
            // the Menagerie variant for beasts.
            if (tab.BuildingType == buildingTarget)
            {
                var wnd = tab.transform.parent.GetComponent<GenericWindow>();
                if (_isBeasts)
                {
                    arrow.Show(wnd.GetTabTransform(typeof(Menagerie_TroopsTab)));
                }
                else
                {
                    arrow.Show(wnd.GetTabTransform(typeof(TroopsTab)));
                }
                return;
            }
            
            Finish();
        }
        
        private void ProcessTroopsTab(AnItemsTab tab)
        {
            var items = new List<ITutorialValueObject>();
            // Passing true also collects inactive children, so items that are currently hidden can
            // still be matched by their tutorial value.
            tab.ItemsContainer.GetComponentsInChildren(true, items);
            
            var targetObj = items.Find(b => (string) b.GetTutorialValue() == _unitId);
            
            // If the unit is not in the list, the step finishes.
            var troopItem = targetObj as TroopItem;
            if (troopItem == null)
            {
                Finish();
                return;
            }
            arrow.Show(troopItem.transform, tab.ItemsContainer.parent);
        }

        private void ProcessCombatUnitInfo(CombatUnitInfo tab)
        {
            var tutorialId = (string) ((ITutorialValueObject) tab).GetTutorialValue();
            // An info tab for a different unit ends the step.
            if (tutorialId != _unitId)
            {
                Finish();
                return;
            }
            
            // Points a downward arrow at the Train button; if it is missing, the step keeps
            // waiting.
            utils.TryFindButton(tab.transform, TutorialAnchorKind.ButtonTrain, ArrowDirection.ToDown);
        }
        
        public override void Finish()
        {
            // Overlays are hidden before the base finish so neither outlives the step.
            arrow.Hide(false);
            popup.Hide();
            base.Finish();
        }
    }
}
