/*
 * Leads the player through the academy to start one research. The constructor reads the research's
 * visual group from its descriptor and subscribes the handlers at once, for the step's Lifetime.
 * Start opens the academy's research categories tab on the highest-level academy cell. Each opened
 * tab moves the arrow forward. The categories tab points at the category for the visual group. The
 * research tree tab points at the research item. The research's general-info tab points at its
 * Build button, or shows the progress popup while the research runs. Unrelated clicks and tabs,
 * closing the UI after a tab opened, or a state change finish the step.
 */
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.Assets.System.Scripts.City;
using Flibustiers.Client.System.Scripts.Components.GUI.Tabs;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;

namespace BelneVo.Flibustiers.Client.Assets.System.Scripts.Components.Tutorial
{
    public class QuestResearch : TutorialStep
    {        
        private readonly ResearchWithLevel _research;
        /// <summary>
        /// Visual group of the research; GetCategoryTarget maps it to the category anchor, and the
        /// tree tab must report the same group.
        /// </summary>
        private readonly ResearchVisualGroup _visualGroup;
        /// <summary>
        /// Set by the first TabOpened; until then a UIClosed event is ignored, so a close that
        /// comes before any tab opens does not end the step.
        /// </summary>
        private bool _tabsOpened;

        public QuestResearch(ResearchWithLevel research, Lifetime lifetime) : base(lifetime)
        {
            _research = research;
            var researchData = Game.Data.GetDescriptorForResearch(_research.ResearchId);
            _visualGroup = researchData.VisualGroup;
            TutorialArrow.GetInstance();
            // Unlike the build and train steps, these subscriptions are made in the constructor,
            // so events are handled even before Start runs.
            Game.UI.Manager.SubscribeOnTutorialAction(Lifetime, OnTutorialAction);
            Game.UI.Manager.SubscribeOnUIAction(Lifetime, OnUIAction);
            Game.Manager.ListenStateChanged(Lifetime, Finish);
        }
        
        public override void Start()
        {
            // Opens the research categories tab of the academy window on the cell of the
            // highest-level academy.
            var academyCell = Game.State.City.GetCellIdOfMaxLevelBuilding(BuildingType.Academy);
            var wnd = Game.UI.GetTab<ResearchCategoriesTab>(WindowId.Academy, 1);
            wnd.Open(academyCell);
        }

        /// <summary>
        /// Works as an allow list: the exit button finishes, while the quest-info and campaign
        /// buttons, a click on an academy building and the expected category anchor are let
        /// through; any other action finishes the step.
        /// </summary>
        public override void OnTutorialAction(object obj)
        {
            if (utils.IsAnchor(obj, TutorialAnchorKind.ButtonWndExit))
            {
                Finish();
                return;
            }

            if (utils.IsAnchor(obj, TutorialAnchorKind.ButtonStartQuestInfo))
            {
                return;
            }

            if (utils.IsAnchor(obj, TutorialAnchorKind.ButtonCampaignQuestAction))
            {
                return;
            }

            if (utils.IsAnchor(obj, TutorialAnchorKind.ButtonCampaignAction))
            {
                return;
            }

            if (obj is CityBuilding && ((CityBuilding)obj).BuildingType == BuildingType.Academy)
            {
                return;
            }

            if (utils.IsAnchor(obj, GetCategoryTarget()))
            {
                return;
            }
            Finish();
        }

        /// <summary>
        /// A UIClosed event finishes only once a tab has opened, and closing a campaign-act or
        /// quests tab is ignored. Any other closed tab, unknown opened tab or other action kind
        /// falls through to Finish.
        /// </summary>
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

            if (kind == UIActionKind.TabClosed)
            {
                if (obj is CampaignActTab)
                {
                    return;
                }
                if (obj is QuestsTab)
                {
                    return;
                }
            }
            
            if (kind == UIActionKind.TabOpened)
            {
                _tabsOpened = true;
                
                if (obj is GeneralInfoTab)
                {
                    ProcessGeneralInfoTab(obj as GeneralInfoTab);
                    return;
                }
                if (obj is ResearchCategoriesTab)
                {
                    ProcessResearchCategoriesTab(obj as ResearchCategoriesTab);
                    return;
                }
                if (obj is ResearchTreeTab)
                {
                    ProcessResearchTreeTab(obj as ResearchTreeTab);
                    return;
                }
                
                // An opened tab that none of the handlers expect drops the arrow before the step
                // finishes below.
                arrow.Hide();
            }
            
            Finish();
        }
        
        private void ProcessGeneralInfoTab(GeneralInfoTab tab)
        {
            // The academy's own info tab: the arrow points at the research categories tab header
            // of the same window, found through the tab's parent GenericWindow.
            if (tab.ContentType == ContentType.Upgrade && tab.BuildingType == BuildingType.Academy)
            {
                var wnd = tab.transform.parent.GetComponent<GenericWindow>();
                arrow.Show(wnd.GetTabTransform(typeof(ResearchCategoriesTab)));
                return;
            }
            
            // if not in progress show build button
            // if in PROGRESS show popup and await Finish()
            var isResearchTab = tab.ContentType == ContentType.Research && tab.ResearchId.Id == _research.ResearchId;
            if (isResearchTab)
            {
                if (tab.WindowState == WindowState.Upgrading)
                {
                    ShowProgressPopup();
                    return;
                }


                // No Build button on the research's tab means the step cannot go on.
                var famed = utils.TryFindButton(tab.transform, TutorialAnchorKind.ButtonBuild, ArrowDirection.ToUp);
                if (!famed)
                {
                    Finish();
                }

                return;
            }
            
            // A general-info tab for another research or another building ends the step.
            Finish();
        }

        private void ProcessResearchCategoriesTab(ResearchCategoriesTab tab)
        {
            // The arrow is placed half a second later through the timeline; IsComplete is checked
            // again because the step may have finished during the wait.
            Game.Timeline.AddAction(()=>
            {
                if (!IsComplete)
                {
                    utils.TryFindButton(tab.transform, tab.ItemsContainer.parent, GetCategoryTarget(), ArrowDirection.ToDown);                
                }
            }, 0.5f);
            
        }

        /// <summary>
        /// Maps each visual group to its category anchor in the academy; a group with no case gives
        /// TutorialAnchorKind.none.
        /// </summary>
        private TutorialAnchorKind GetCategoryTarget()
        {
            switch (_visualGroup)
            {
                case ResearchVisualGroup.Economy:
                    return TutorialAnchorKind.AcademyEconomic;
                case ResearchVisualGroup.Research: 
                    return TutorialAnchorKind.AcademyLearning;
                case ResearchVisualGroup.Espionage:
                    return TutorialAnchorKind.AcademySpy;
                case ResearchVisualGroup.Invaders:
                    return TutorialAnchorKind.AcademyInviders;
                case ResearchVisualGroup.Military:
                    return TutorialAnchorKind.AcademyMilitary;
                case ResearchVisualGroup.Beast:
                    return TutorialAnchorKind.AcademyBeasts;
            }
            return TutorialAnchorKind.none;
        }

        private void ProcessResearchTreeTab(ResearchTreeTab tab)
        {
            // A research tree of another visual group means the player left the path, so the step
            // ends.
            if ((ResearchVisualGroup)tab.GetTutorialValue() != _visualGroup)
            {
                Finish();
                return;
            }

            // Polls each frame until the item for this research exists in the tree, then points at
            // it and stops; it also stops once the step has ended (finished or forced) or the tab
            // is gone.
            Game.CoroutineProvider.StartCoroutine(utils.WaitForTrue(() =>
            {
                if (IsComplete || Lifetime.IsTerminated || tab == null)
                {
                    return true;
                }
                var target = utils.FindTabItemTarget(tab, _research.ResearchId);
                if (target == null)
                {
                    return false;
                }
                
                // Once the item exists, the arrow points up at it, using the items container's
                // grandparent as its reference.
                arrow.Show(target, tab.ItemsContainer.parent.parent, ArrowDirection.ToUp, true);
                return true;
            }));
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
