/*
 * Guides the player through a first hero talent upgrade: the hero doll tab, then the skills tree
 * tab with an arrow at its first card, then that card's upgrade tab with an arrow at the upgrade
 * button. Every OpenTab of these three tabs increments one shared counter, capped at 1 for the
 * doll tab, 3 for the tree and 4 for the upgrade tab, so repeated visits beyond the expected path
 * end the step. Any other tab, most tutorial actions and a UI close also end it, and every Finish
 * marks the step done.
 */
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using UnityEngine;
using UnityEngine.EventSystems;
using Game = Flibustiers.Client.Assets.System.Core.Game;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs;
using Flibustiers.Client.System.Scripts.Components.GUI.Tabs;
using System.Linq;

namespace BelneVo.Flibustiers.Client.Assets.System.Scripts.Components.Tutorial
{
    public class MiniTutorialSkills : MiniTutorialStep
    {
        private HeroSkillsTreeCard _currentCard;
        private string _talentId;
        /// <summary>
        /// Shared across all three tab kinds. Example: doll (1), tree (2), upgrade (3) stays within
        /// every cap, but reopening the doll tab makes it 4, which is over 1, and ends the step.
        /// </summary>
        private int clickCounter;

        public MiniTutorialSkills(Lifetime lifetime)
            : base(lifetime)
        {
        }

        /// <summary>
        /// Has a side effect: if any talent is already above level 0, the step is marked done right
        /// here. Otherwise it requires at least one hero skill point and a nonzero count of invader
        /// skill points.
        /// </summary>
        private bool CanStart()
        {
            if (Game.State.HeroSkills.GetAllHeroTalents().Any(level => level.Level > 0))
            {
                SetStepDone(MiniTutorialKind.UpgradeHeroSkills);
                return false;
            }

            return Game.State.Inventory.HeroSkillPoints.Count > 0 && Game.State.Inventory.HeroSkillPointsInvaders.Count != 0;
        }

        public override void Start()
        {
            if (!CanStart())
            {
                // Finish always calls SetStepDone, so failing CanStart, including for lack of
                // points, also marks the tutorial done permanently.
                Finish();
                return;
            }

            Game.UI.Manager.SubscribeOnTutorialAction(Lifetime, OnTutorialAction);
            Game.UI.Manager.SubscribeOnUIAction(Lifetime, OnUIAction);
        }

        /// <summary>
        /// Only a tap on the hero-skills anchor or the big popup is tolerated; any other tutorial
        /// action ends the step.
        /// </summary>
        public override void OnTutorialAction(object obj)
        {
            if (utils.IsAnchor(obj, TutorialAnchorKind.ButtonHeroSkills))
            {
                return;
            }

            if (obj is TutorialBigPopup)
            {
                return;
            }

            Finish();
        }

        public override void OnUIAction(UIActionKind kind, object obj)
        {
            // This does not return, so a UI close finishes here and the OpenTab check below simply
            // doesn't match.
            if (kind == UIActionKind.UIClosed)
            {
                Finish();
            }

            if (kind == UIActionKind.OpenTab)
            {
                if (obj is Hero_DollTab)
                {
                    if (++clickCounter > 1)
                    {
                        Finish();
                        return;
                    }

                    ProcessHeroDollTab(obj as Hero_DollTab);
                    return;
                }
            
                if (obj is HeroSkillsTreeTab)
                {
                    if (++clickCounter > 3)
                    {
                        Finish();
                        return;
                    }

                    ProcessHeroSkillsTreeTab(obj as HeroSkillsTreeTab);
                    return;
                }

                if (obj is Hero_SkillUpgradeTab)
                {
                    if (++clickCounter > 4)
                    {
                        Finish();
                        return;
                    }

                    ProcessHero_SkillUpgradeTab(obj as Hero_SkillUpgradeTab);
                    return;
                }

                // An OpenTab of any tab outside the three expected ones ends the step.
                Finish();
            }
        }

        private void ProcessHeroDollTab(Hero_DollTab tab)
        {
            var window = tab.ParentWindow;
            utils.SetArrowToTarget(window.GetTabTransform(2));
            popup.ShowBigLocaleNoLock("TutorialText_HeroSkills1");
        }

        private void ProcessHeroSkillsTreeTab(HeroSkillsTreeTab tab)
        {
            popup.Hide();
            // Takes the first card in the container's child order. If there is none, no arrow
            // appears and _talentId stays unset.
            _currentCard = GetFirstItem(tab);
            if (_currentCard != null)
            {
                _talentId = _currentCard.TalentDescriptor.TalentId;
                utils.SetArrowToTarget(_currentCard.transform, tab.ItemsContainer.parent.parent);
            }
        }

        private void ProcessHero_SkillUpgradeTab(Hero_SkillUpgradeTab tab)
        {
            // Opening the upgrade tab of any talent other than the one the arrow pointed at ends
            // the step.
            if (tab.SkillDescriptor.TalentId != _talentId)
            {
                Finish();
                return;
            }

            utils.TryFindButton(tab.transform, TutorialAnchorKind.ButtonUpgradeHeroSkills);
        }

        private HeroSkillsTreeCard GetFirstItem(HeroSkillsTreeTab treeTab)
        {
            // Returns the first child that carries a HeroSkillsTreeCard and skips children without
            // one; returns null if none does.
            foreach (Transform child in treeTab.ItemsContainer)
            {
                var card = child.GetComponent<HeroSkillsTreeCard>();

                if (card != null)
                {
                    return card;
                }
            }

            return null;
        }

        public override void Finish()
        {
            SetStepDone(MiniTutorialKind.UpgradeHeroSkills);
            arrow.Hide(true);
            popup.Hide();
            base.Finish();
        }
    }
}
