/*
 * Provides the shared base for per-act campaign tutorial steps. The manager pushes act and quest
 * updates into it through OnActUpdated and OnQuestUpdated, and these fill _act. Most helpers then
 * read _act, so they need an act to have been supplied first. Helpers place the tutorial arrow on
 * buttons, tab items and buildings, and lock or unlock city buttons. Arrow searches go through one
 * coroutine slot that each new search replaces, and Destroy stops it.
 */
using System.Linq;
using BelneVo.Flibustiers.Common.Api;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using static Flibustiers.Client.Assets.System.Core.Game;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using DG.Tweening.Core;
using Flibustiers.Client.Assets.System.Core;

namespace BelneVo.Flibustiers.Client.Assets.System.Scripts.Components.Tutorial
{
    public abstract class CampaignTutorialStep : TutorialStep
    {
        /// <summary>
        /// Latest act state received from the manager. It stays null until OnActUpdated runs, and
        /// IsComplete treats null as incomplete.
        /// </summary>
        protected CampaignActState              _act;
        protected Transform                     _currentTab;
        
        public CampaignTutorialStep(Lifetime lifetime) : base(lifetime) {}
        
        public CampaignActState Act => _act;
        /// <summary>
        /// An act counts as complete when its status is Completed. An OnlyQuests act also counts
        /// when none of its active quests is still Active. For example, an OnlyQuests act with two
        /// quests, both Completed, is complete even if the act itself is still Active.
        /// </summary>
        public override bool IsComplete => _act != null && (_act.Status == CampaignItemStatus.Completed || (_act.Descriptor.ActKind == CampaignActKind.OnlyQuests && !_act.ActiveQuests.Any(q => q.Status == CampaignItemStatus.Active)));
        public override bool InProgress => true;

        public virtual void OnActUpdated(CampaignActState act)
        {
            _act = act;
        }

        public virtual void OnQuestUpdated(CampaignQuestState quest)
        {
            if(this is null) return;
            if(quest is null) return;
            if(_act is null) return;
            // Swaps in the updated quest by matching quest id. A quest that is not among the act's
            // active quests is ignored.
            var id = _act.ActiveQuests.FindIndex(q => q.QuestId.Id == quest.QuestId.Id);
            if(id >= 0)
                _act.ActiveQuests[id] = quest;
        }

        public virtual void Init() {  } 
        public virtual void CheckProgress() {  }

        /// <summary>
        /// Stops the previous search first, so only one arrow search is stored in _coroutine at a
        /// time. It then starts a new one that hands the TryFindButton result to utils.WaitForTrue.
        /// </summary>
        protected void FindButtonInCoroutine(Transform targetTransform, Transform targetContainer,  TutorialAnchorKind anchorKind, ArrowDirection dir, bool autorotate = false)
        {
            StopMyCoroutine();
            _coroutine = CoroutineProvider.StartCoroutine(utils.WaitForTrue(() =>
            {
                return utils.TryFindButton(targetTransform, targetContainer, anchorKind, dir, autorotate);
            }));
        }

        /// <summary>
        /// With no target transform or container, the search for the quests button anchor is not
        /// limited to a given parent.
        /// </summary>
        public void FindCampaignButton()
        {
            FindButtonInCoroutine(null, null, TutorialAnchorKind.ButtonQuests, ArrowDirection.ToUp);
        }
        
        /// <summary>
        /// The optional action acts as a gate. It is checked before focusing the camera, and again
        /// in the focus callback when a UI controller is active. This keeps the arrow from
        /// appearing over an open window that no longer needs it.
        /// </summary>
        protected void ShowBuilding(BuildingType type, DOGetter<bool> action = null)
        {
            if (action is not null && !action()) return;
            
            // When several buildings of the type exist, the one at the highest level is targeted.
            var cell = Game.State.City.GetCellIdOfMaxLevelBuilding(type);
            city.SetFocusToBuilding(cell.Id, () =>
            {
                if (UI.Manager.HasActiveController && action is not null && !action()) return;
                arrow.Show(city.GetPlaceById(cell.Id), null, ArrowDirection.ToDown, true);
            });
        }
        
        protected void FindFreeButton()
        {
             Transform button = null;
             StopMyCoroutine();
             // With no current tab, the lambda searches the whole scene for the free boost button.
             // When found, it shows the arrow pointing down and reports success.
             if(_currentTab == null)
             {
                 _coroutine = CoroutineProvider.StartCoroutine(utils.WaitForTrue(() =>
                 {
                     button = utils.FindButtonInScene(TutorialAnchorKind.ButtonBoostFree);
                     if (button == null) return false;
                     arrow.Show(button, _currentTab, ArrowDirection.ToDown);
                     return true;
                 }));
             }
             else
             {
                 FindButtonInCoroutine(_currentTab, null, TutorialAnchorKind.ButtonBoostFree, ArrowDirection.ToDown);
             }
        }

        /// <summary>
        /// Returns false and leaves the arrow untouched when no tab item carries the given value.
        /// The arrow is parented to the tab's ScrollRect, so it follows scrolling.
        /// </summary>
        protected bool SetArrowToTabItemTarget(AnItemsTab tab, object value)
        {
            Transform target = FindTabItemTarget(tab, value);
            if (target != null)
            {
                arrow.Show(target.transform, tab.GetComponentInChildren<ScrollRect>().transform, ArrowDirection.ToUp, true);
                return true;
            }

            return false;
        }

        protected Transform FindTabItemTarget(AnItemsTab tab, object value)
        {
            var components = tab.GetComponentsInChildren(typeof(ITutorialValueObject));
            // Compares with Equals on the tutorial value. A boxed enum therefore matches only a
            // value of the same enum type and number.
            var target = components.ToList().Find((t) => (t as ITutorialValueObject).GetTutorialValue().Equals(value));
            return target == null ? null : target.transform;
        }
        
        /// <summary>
        /// Gathers the building the act requires plus the buildings of still-active quests. It then
        /// drops each one the city already has at exactly the required level. For example, a
        /// required level 2 building is dropped if a level 2 copy exists, but kept if only a level
        /// 3 copy exists. The list can hold duplicates, and it needs _act to be set.
        /// </summary>
        protected List<BuildingWithLevel> GetTargetsBuildBuildings()
        {
            var buildings = new List<BuildingWithLevel>();
            
            if(_act.Descriptor.Building is not null)
                buildings.Add(_act.Descriptor.Building);
            
            foreach (var quest in _act.ActiveQuests)
            {
                if (quest.Status != CampaignItemStatus.Active) continue;
                if (quest.Descriptor.Building is not null) 
                    buildings.Add(quest.Descriptor.Building);
            }

            // Iterates backwards so RemoveAt does not shift elements that have not been checked
            // yet.
            for (var i = buildings.Count - 1; i >= 0; i--)
            {
                var builtAtLevel = Game.State.City.GetAllStateBuildingsByType(buildings[i].BuildingType).Where(b => b.Level == buildings[i].Level).ToList();
                if(builtAtLevel.Count > 0) buildings.RemoveAt(i);
            }
            return buildings;
        }

        protected virtual void ProcessConstructionTab(ConstructionTab tab, BuildingType building)
        {
            // Prepares the tab for the one building and locks the pay-with-gold buttons, so only
            // the regular build button gets the arrow.
            tab.InitForTutorial(building);
            utils.FindAndLockButtons(tab, TutorialAnchorKind.ButtonBuildForGold);
            utils.TryFindButton(tab.transform, null, TutorialAnchorKind.ButtonBuild, ArrowDirection.ToUp);
        }
        
        /// <summary>
        /// Enables only the items whose building is in the list. The arrow goes to hightLightTarget
        /// when it is in the list, or otherwise to the first enabled item. At least one item must
        /// match, or First throws.
        /// </summary>
        protected virtual void ProcessConstructionTab(ConstructionTab tab, List<BuildingType> buildings, BuildingType hightLightTarget = BuildingType.None)
        {
            var tabContainers = new List<BuildTabItem>();
            tab.ItemsContainer.GetComponentsInChildren(true, tabContainers);
            tabContainers.ForEach(b =>
            {
                b.SetItemActive(buildings.Contains((BuildingType)b.GetTutorialValue()));
            });
            
            if(!buildings.Contains(hightLightTarget))
            {
                hightLightTarget = BuildingType.None;
            }
            
            var item = tabContainers.First(b => 
                hightLightTarget == BuildingType.None
                ? buildings.Contains((BuildingType)b.GetTutorialValue())
                : (BuildingType)b.GetTutorialValue() == hightLightTarget
            );
            arrow.Show(item.transform, tab.ItemsContainer.parent, ArrowDirection.ToUp);
            utils.FindAndLockButtons(tab, TutorialAnchorKind.ButtonBuildForGold);   
        }
        
        protected virtual void ProcessGeneralInfoTab(GeneralInfoTab tab, BuildingType building)
        {
            ProcessGeneralInfoTab(tab, new List<BuildingType> { building });
        }
        protected virtual void ProcessGeneralInfoTab(GeneralInfoTab tab, List<BuildingType> buildings)
        {
            // Closes the window when the step is already complete, but the locking and button
            // search below still run on the tab.
            if (IsComplete)
            {
                UI.Manager.Close(tab.ParentWindow);
            }
            
            utils.FindAndLockButtons(tab, TutorialAnchorKind.ButtonGoTo);

            // An upgrading window points at the upgrade request button. Otherwise the build button
            // is used, and only when the tab's building is one of the given targets.
            var buttonKind = tab.WindowState == WindowState.Upgrading ? TutorialAnchorKind.ButtonUpgradeRequest : TutorialAnchorKind.ButtonBuild;
            
            if (buttonKind == TutorialAnchorKind.ButtonBuild && !buildings.Contains((BuildingType)tab.GetTutorialValue()))
            {
                return;
            }
            
            utils.TryFindButton(tab.transform, null, buttonKind, ArrowDirection.ToUp);
        }
        
        protected void LockBuildings()
        {
            city.LockAllBuildings();
        }

        protected void SetBuildingAvailableState(BuildingType building, bool available)
        {
            // Maps the building to its city button kind and switches that button between Active
            // and Inactive.
            var buttonKind = Game.State.CityButtonsManager.BuildingTypeToButtonKind(building);
            var buttonState = (available) ? CityButtonsManager.CityButtonState.Active : CityButtonsManager.CityButtonState.Inactive;
            Game.State.CityButtonsManager.SetButtonState(buttonKind, buttonState);
        }
        
        /// <summary>
        /// Deactivates the city buttons for an OnlyBuilding act that is no longer Active, and for
        /// every BuildOutpost quest that is no longer Active.
        /// </summary>
        protected void LockComletedBuildings()
        {
            if (_act.Descriptor.ActKind == CampaignActKind.OnlyBuilding && _act.Status != CampaignItemStatus.Active)
            {
                SetBuildingAvailableState(_act.Descriptor.Building.BuildingType, false);
            }

            foreach (var quest in _act.ActiveQuests)
            {
                if (quest.Descriptor.QuestKind == CampaignQuestKind.BuildOutpost && quest.Status != CampaignItemStatus.Active)
                {
                    SetBuildingAvailableState(quest.Descriptor.Building.BuildingType, false);
                }
            }
        }

        /// <summary>
        /// Stops the search coroutine before Dispose and clears the references, so a destroyed step
        /// holds no act or tab.
        /// </summary>
        public void Destroy()
        {
            StopMyCoroutine();
            Dispose();
            _act = null;
            _currentTab = null;  
        }
    }
}
