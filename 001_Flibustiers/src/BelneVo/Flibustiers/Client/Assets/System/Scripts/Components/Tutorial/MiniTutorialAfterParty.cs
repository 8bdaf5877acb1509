 /*
  * Points the player at the quests button in the City state and re-decides whether the arrow may
  * show whenever game state changes. Start runs InitStep at once, or waits for the SpecialOffer
  * mini-tutorial to report that it has finished. InitStep ties UI, research, city cell, army and
  * game-state listeners to the step's Lifetime, and each of them leads back to ShowArrowIfCan. A
  * campaign act change ends the step through CheckForFinish, and Finish records completion only
  * outside acts "11" and "12".
  */
 using DG.Tweening;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace BelneVo.Flibustiers.Client.Assets.System.Scripts.Components.Tutorial
{
    public class MiniTutorialAfterParty : MiniTutorialStep
    {
        private CampaignQuestState _currentQuest;

        public MiniTutorialAfterParty(Lifetime lifetime) : base(lifetime) { }

        public override void Start()
        {
            if (Game.TutorialManager.ActiveMiniTutorial == MiniTutorialKind.SpecialOffer)
            {
                // The callback runs for every finished mini-tutorial kind, so the kind check lets
                // only SpecialOffer's finish start this step.
                Game.TutorialManager.MiniTutorialManager.ListernOnStepFinished(Lifetime, kind =>
                {
                    if (kind == MiniTutorialKind.SpecialOffer)
                        InitStep();
                });
                // Returning here keeps InitStep from running until SpecialOffer is done, and from
                // running twice.
                return;
            }

            InitStep();
        }

        private void InitStep()
        {
            Game.UI.Manager.SubscribeOnTutorialAction(Lifetime, OnTutorialAction);
            Game.UI.Manager.SubscribeOnUIAction(Lifetime, OnUIAction);

            // Research, city cell and army changes can start or empty the queues that
            // HaveAnyProcess checks, so each one re-runs the arrow decision.
            Game.State.ResearchLab.ListenResearchesChange(Lifetime, info => ShowArrowIfCan());
            Game.State.City.ListenCityCellChange(Lifetime, (cellId, cell) => ShowArrowIfCan());
            Game.State.UserArmy.ListenArmyChange(Lifetime, info => ShowArrowIfCan());
            Game.State.CampaignManager.SubscribeOnActChanged(Lifetime, CheckForFinish);
            Game.Manager.ListenStateChanged(Lifetime, ShowArrowIfCan);

            ShowArrowIfCan();
        }

        /// <summary>
        /// Ends the step on any act change except act "10", or act "11" while its status is
        /// Progress; act "11" moving to any other status finishes here.
        /// </summary>
        private void CheckForFinish(CampaignActState state)
        {
            if (state.ActId.Id == "10")
                return;
            if (state.ActId.Id == "11" && state.Status == CampaignItemStatus.Progress)
                return;

            arrow.Hide();
            Finish();
        }

        public override void OnTutorialAction(object obj)
        {
            if (utils.IsAnchor(obj, TutorialAnchorKind.ButtonCampaign))
            {
                // Hides the arrow once the campaign anchor is used; closing a UI later re-runs
                // ShowArrowIfCan and can bring the arrow back.
                arrow.Hide(false);
            }
        }

        public override void OnUIAction(UIActionKind kind, object obj)
        {
            if (kind == UIActionKind.TabOpened)
            {
                arrow.Hide(false);
            }

            if (kind == UIActionKind.UIClosed)
            {
                ShowArrowIfCan();
            }
        }

        /// <summary>
        /// Outside the City state the arrow hides. While a process runs or the quest tutorial is in
        /// progress, it returns and leaves the arrow as it is. With a UI controller open the arrow
        /// hides. Only otherwise does it search for the button.
        /// </summary>
        private void ShowArrowIfCan()
        {
            if (Game.Manager.CurrentState != global::Flibustiers.Client.Assets.System.Scripts.Components.State.GameState.City)
            {
                arrow.Hide();
                return;
            }
            if (HaveAnyProcess()) return;
            if (Game.TutorialManager.QuestTutorialInProgress) return;
            if (Game.UI.Manager.HasActiveController)
            {
                arrow.Hide();
                return;
            }
            FindCampaignButton();
        }


        private bool HaveAnyProcess()
        {
            if (Game.State.ResearchLab.ActiveResearch != null) return true;
            if (!Game.State.UserArmy.IsTrainQueueEmpty()) return true;
            if (!Game.State.City.CheckQueueIsEmpty()) return true;
            return false;
        }

        /// <summary>
        /// Stops the step's previous coroutine first so only one lookup runs, then hands
        /// TryFindButton to utils.WaitForTrue as a new coroutine kept in _coroutine.
        /// </summary>
        protected void FindButtonInCoroutine(Transform targetTransform, Transform targetContainer, TutorialAnchorKind anchorKind,
            ArrowDirection dir, bool autorotate = false)
        {
            StopMyCoroutine();
            _coroutine = Game.CoroutineProvider.StartCoroutine(utils.WaitForTrue(() => utils.TryFindButton(targetTransform, targetContainer, anchorKind, dir, autorotate)));
        }

        public void FindCampaignButton()
        {
            FindButtonInCoroutine(null, null, TutorialAnchorKind.ButtonQuests, ArrowDirection.ToLeft);
        }

        /// <summary>
        /// Reads the current act, not the one passed to CheckForFinish; with act "12" the arrow
        /// hides and the step ends, but TutorialAfterParty is not marked done.
        /// </summary>
        public override void Finish()
        {
            string act = Game.State.CampaignManager.CurrentAct.ActId.Id;
            if (act != "11" && act != "12")
            {
                SetStepDone(MiniTutorialKind.TutorialAfterParty);
            }
            arrow.Hide();
            base.Finish();
        }
    }
}
