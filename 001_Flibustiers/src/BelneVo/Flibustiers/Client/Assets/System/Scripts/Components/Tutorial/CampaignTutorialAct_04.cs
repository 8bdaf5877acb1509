/*
 * Walks the player through one campaign act whose goal is a research started at the Academy. The
 * constructor stores the act and its target research and subscribes to research changes. It then
 * locks the city buildings and makes the Academy available again. UI events come in through
 * OnUIAction. Closing the UI leads to ProcessCity, and opened windows go to handlers for the
 * building info tab, the research category list and the research tree, each pointing the arrow at
 * the next control. Once the act is complete, CheckProgress switches the Academy's city button to
 * inactive.
 */
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using System;
using DG.Tweening;
using UnityEngine;

namespace BelneVo.Flibustiers.Client.Assets.System.Scripts.Components.Tutorial
{
    public class CampaignTutorialAct_04 : CampaignTutorialStep
    {
        /// <summary>
        /// Read once from the act descriptor in the constructor. OnActUpdated replaces _act but
        /// leaves this value as it was.
        /// </summary>
        private ResearchWithLevel _research;
        /// <summary>
        /// InProgress and the Academy highlight predicate both test this reference for null.
        /// </summary>
        private TimerInfo _researchTimer;

        public CampaignTutorialAct_04(CampaignActState act, Lifetime lifetime) : base(lifetime)
        {
            _act = act;
            _research = _act.Descriptor.Research;
            
            // The handler is registered against the Lifetime given to the base constructor.
            Game.State.ResearchLab.ListenResearchesChange(Lifetime, OnResearchChanged);
            
            CheckProgress();
            LockBuildings();
            // The Academy is enabled after LockBuildings, so the general lock cannot leave it
            // unavailable. OnActUpdated repeats the same order.
            SetBuildingAvailableState(BuildingType.Academy, true);
        }

        /// <summary>
        /// True only while a research timer is held and the act is not yet complete.
        /// </summary>
        public override bool InProgress => _researchTimer != null && !IsComplete;
        private PopupPosition mainPopupPosition
        {
            // PC builds use the bottom position; every other build uses the upper one.
            get { return Game.IsPCVersion ? PopupPosition.Bottom : PopupPosition.Upper; }
        }

        /// <summary>
        /// Reapplies the constructor's building setup to the new act state. It then re-runs
        /// CheckProgress so the Academy button goes inactive as soon as the act completes.
        /// </summary>
        public override void OnActUpdated(CampaignActState act)
        {
            _act = act;
            LockBuildings();
            SetBuildingAvailableState(BuildingType.Academy, true);
            CheckProgress();
        }
        
        /// <summary>
        /// If the changed research equals the act's research, all UI is closed and progress is
        /// rechecked. For any other research, the arrow moves to the free-boost button, but only
        /// when the current tab is a general info tab.
        /// </summary>
        private void OnResearchChanged(ResearchInfo info)
        {
            if (info.Research.Equals(_research))
            {
                Game.UI.Manager.CloseAll();
                CheckProgress();
            }
            else if (Game.UI.Manager.GetCurrentTab() is GeneralInfoTab)
            {
                FindButtonInCoroutine(Game.UI.Manager.GetCurrentTab().transform, null, TutorialAnchorKind.ButtonBoostFree,ArrowDirection.ToUp, false);
            }
        }

        public override void OnTutorialAction(object obj)
        {
            // The level-up claim anchor and big tutorial popups leave the arrow in place; any
            // other tutorial action hides it.
            if (utils.IsAnchor(obj, TutorialAnchorKind.ButtonClaimLevelUp))
            {
                return;
            }
            if (obj is TutorialBigPopup)
            {
                return;
            }
            
            arrow.Hide();
        }

        public override void OnUIAction(UIActionKind kind, object obj)
        {
            // A closing top window changes nothing. Every other UI action first hides the arrow
            // and the popup before it is dispatched.
            if (kind == UIActionKind.TopWindowClosed)
            {
                return;
            }
            
            arrow.Hide();
            popup.Hide();
                
            if (kind == UIActionKind.UIClosed)
            {
                _currentTab = null;
                ProcessCity();
            }
            else if (kind == UIActionKind.PopupOpened)
            {
                _currentTab = null;
            }
            else if (kind == UIActionKind.WindowOpened)
            {
                // obj as Transform is null for tab components that are not Transforms. The
                // handlers below then set _currentTab to the tab's transform.
                _currentTab = obj as Transform;

                if (obj is GeneralInfoTab)
                {
                    var generalInfoTab = obj as GeneralInfoTab;
                    ProcessGeneralInfoTab(generalInfoTab);
                }
                
                // These are separate if checks rather than else-if, so each type test runs for
                // every opened window.
                if (obj is ResearchCategoriesTab)
                {
                    var researchCategoriesTab = obj as ResearchCategoriesTab;
                    arrow.Hide(true);
                    ProcessResearchCategoriesTab(researchCategoriesTab);
                }
                
                
                if (obj is ResearchTreeTab)
                {
                    var researchTreeTab = obj as ResearchTreeTab;
                    
                    arrow.Hide(true);
                    ProcessResearchTreeTab(researchTreeTab);
                }

            }
        }

        /// <summary>
        /// In the city with an empty research queue, the Academy is highlighted. Otherwise a
        /// research is already queued and FindFreeButton is called instead.
        /// </summary>
        void ProcessCity()
        {
            if (IsComplete)
            {
                return;
            }

            if (Game.State.ResearchLab.CheckQueueIsEmpty())
            {
                ProcessHighLightBuildings();
            }
            else
            {
                FindFreeButton();
            }
        }

        private void ProcessHighLightBuildings()
        {
            if (InProgress || IsComplete)
            {
                return;
            }

            popup.ShowBigLocaleNoLock("CampaignTut7_Text");
            
            // The predicate keeps the Academy highlighted only while no research timer is held.
            ShowBuilding(BuildingType.Academy, delegate { return _researchTimer == null; });
        }

        /// <summary>
        /// The go-to buttons are locked in every case. The tab's tutorial value selects the
        /// guidance: a BuildingType means a building info window, and a string is a research id.
        /// </summary>
        void ProcessGeneralInfoTab(GeneralInfoTab tab)
        {
            _currentTab = tab.transform;
            
            utils.FindAndLockButtons(tab, TutorialAnchorKind.ButtonGoTo);
            
            if (tab.GetTutorialValue() is BuildingType)
            {
                BuildingType buildingType = (BuildingType) tab.GetTutorialValue();
                // Only the Academy's info window gets an arrow, and only before completion.
                if (buildingType != BuildingType.Academy || IsComplete)
                {
                    return;
                }
                
                var windowTransform = tab.transform.parent.GetComponent<GenericWindow>();

                // The arrow targets the research categories tab header, using the standalone tab
                // type on PC.
                if (Game.IsPCVersion)
                {
                    arrow.Show(windowTransform.GetTabTransform(typeof(ResearchCategoriesStandaloneTab)), null,
                        ArrowDirection.ToUp, false);
                }
                else
                {
                    arrow.Show(windowTransform.GetTabTransform(typeof(ResearchCategoriesTab)), null,
                        ArrowDirection.ToUp, false);
                }
                
                
            }

            if (tab.GetTutorialValue() is string && !IsComplete)
            {
                string researchId = (string) tab.GetTutorialValue();

                // Research windows other than the act's own get no guidance.
                if (researchId != _research.ResearchId)
                {
                    return;
                }

                // A research that is already upgrading gets the free-boost button, searched for by
                // a coroutine; otherwise the build button is looked up directly.
                if (tab.WindowState == WindowState.Upgrading)
                {
                    FindButtonInCoroutine(tab.transform, null, TutorialAnchorKind.ButtonBoostFree,ArrowDirection.ToUp, false);
                }
                else
                {
                    utils.TryFindButton(tab.transform, null, TutorialAnchorKind.ButtonBuild,ArrowDirection.ToUp, false);
                }
            }
        }

        void ProcessResearchCategoriesTab(ResearchCategoriesTab tab)
        {
            _currentTab = tab.transform;
            
            // After completion the visual group is still initialised, but with no argument and no
            // arrow.
            if (IsComplete)
            {
                tab.InitResearchVisualGroupForTutorial();
                return;
            }

            // Before completion the Economy group is initialised. The returned transform is the
            // arrow target, and the items container's grandparent is passed alongside it.
            Transform target = tab.InitResearchVisualGroupForTutorial(ResearchVisualGroup.Economy);
            
            arrow.Show(target, tab.ItemsContainer.parent.parent, ArrowDirection.ToUp, true);
        }

        void ProcessResearchTreeTab(ResearchTreeTab tab)
        {
            _currentTab = tab.transform;
            
            // Completed acts leave the research tree without guidance.
            if (IsComplete)
            {
                return;
            }
            
            // The delegate returns false while no tree item for the act's research can be found.
            // It returns true once the arrow is shown, and that result is handed to
            // utils.WaitForTrue, which runs as a coroutine.
            Game.CoroutineProvider.StartCoroutine(utils.WaitForTrue(delegate
            {
                Transform target = utils.FindTabItemTarget(tab, _research.ResearchId);
                if (target == null)
                {
                    return false;
                }
                
                arrow.Show(target, tab.ItemsContainer.parent.parent, ArrowDirection.ToUp, true);
                return true;
            }));
        }

        public override void Start()
        {
            base.Start();
        }

        /// <summary>
        /// Does nothing until IsComplete. Then it maps the Academy to its city button kind and sets
        /// that button inactive.
        /// </summary>
        public override void CheckProgress()
        {
            if (IsComplete)
            {
                ButtonKind kind = Game.State.CityButtonsManager.BuildingTypeToButtonKind(BuildingType.Academy);
                Game.State.CityButtonsManager.SetButtonState(kind, CityButtonsManager.CityButtonState.Inactive);
            }
        }

        public override void Finish()
        {
            // Analytics receive the value 4, matching this class, before the base step finishes.
            Game.TutorialManager.SendAnalitics(4);
            base.Finish();
        }


    }
    
}
