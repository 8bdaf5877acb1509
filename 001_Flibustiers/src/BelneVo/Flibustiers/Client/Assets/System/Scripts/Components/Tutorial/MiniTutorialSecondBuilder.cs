/*
 * Points the player at the button for buying a second builder or researcher when the task queue
 * tab shows that the only worker is busy and its timer can't be sped up for free. CanStart checks
 * this for whichever sub-tab is showing. Start shows a popup and, half a second later, an arrow at
 * the matching button. Tapping that button marks the step done; closing the tab or pressing the
 * popup button ends it without marking it done, so it can be offered again.
 */
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine.EventSystems;
using Game = Flibustiers.Client.Assets.System.Core.Game;
using System.Linq;
using Flibustiers.Client.System.Core.Extensions;

namespace BelneVo.Flibustiers.Client.Assets.System.Scripts.Components.Tutorial
{
    public class MiniTutorialSecondBuilder : MiniTutorialStep
    {
        /// <summary>
        /// Sub-tab captured at Start; it decides which button gets the arrow.
        /// </summary>
        private TaskQueueTab.TabKind _tutorialKind;
        /// <summary>
        /// Set only by a tap on a second-builder or second-researcher anchor, and read in Finish.
        /// </summary>
        private bool _canSetStepIsDone;
        /// <summary>
        /// Lets the delayed arrow action skip showing if the step ended during the half-second
        /// wait.
        /// </summary>
        private bool _isFinished;

        public MiniTutorialSecondBuilder(Lifetime lifetime)
            : base(lifetime)
        {
        }

        /// <summary>
        /// Static so the manager can check the conditions before creating the step.
        /// </summary>
        public static bool CanStart()
        {
            if (!(Game.UI.Manager.GetCurrentTab() is TaskQueueTab taskQueueTab))
            {
                return false;
            }

            bool CanStartBuildings()
            {
                // The query runs again for Count and for First. Example: one build timer, zero
                // free builders and no free boost gives true; two build timers, or one free
                // builder, gives false.
                var builderTimers = Game.Timers.GetAllTimers().Where(info => info.TimerKind == TimerKind.BuildTimer);

                return builderTimers.Count() == 1
                       && Game.State.City.FreeBuildersCount == 0
                       && !builderTimers.First().CanBoostFree();
            }

            bool CanStartResearch()
            {
                // An empty research queue means there is no busy researcher to point past.
                if(Game.State.ResearchLab.CheckQueueIsEmpty())
                    return false;

                var activeResearch = Game.State.ResearchLab.ActiveResearch;
                var researchTimer = Game.Timers.GetTimerInfo(activeResearch.TimerId);

                return Game.State.ResearchLab.FreeResearchersCount == 0
                       && !researchTimer.CanBoostFree();
            }

            switch (taskQueueTab.CurrentTabKind)
            {
                case TaskQueueTab.TabKind.Building:
                    return CanStartBuildings();

                case TaskQueueTab.TabKind.Research:
                    return CanStartResearch();

                default:
                    return false;
            }
        }

        public override void Start()
        {
            Game.UI.Manager.SubscribeOnTutorialAction(Lifetime, OnTutorialAction);
            Game.UI.Manager.SubscribeOnUIAction(Lifetime, OnUIAction);
            // Read at Start; the manager creates this step only after CanStart has confirmed the
            // current tab is a TaskQueueTab.
            var tab = Game.UI.Manager.GetCurrentTab() as TaskQueueTab;


            _tutorialKind = tab.CurrentTabKind;

            popup.ShowSmallLocale("TutorialText_SecondBuilderResearcher", PopupPosition.Upper);
            // This one-shot popup button finishes without setting _canSetStepIsDone, so the step
            // is not marked done.
            TutorialSmallPopup.GetInstance().OnButtonClickOneShotAction = () =>
            {
                Finish();
            };

            var anchorKind = _tutorialKind == TaskQueueTab.TabKind.Building 
                                ? TutorialAnchorKind.ButtonSecondBuilder
                                : TutorialAnchorKind.ButtonSecondResearcher;
            
            // The arrow is placed 0.5 seconds later, and only if the step hasn't finished in the
            // meantime.
            Game.Timeline.AddAction(() =>
            {
                if (!_isFinished && tab != null)
                    utils.TryFindButton(tab.transform, anchorKind, ArrowDirection.ToUp, false);
            }, 0.5f);
        }
        
        public override void OnTutorialAction(object obj)
        {
            // Either anchor counts, whichever sub-tab the step started on.
            if (utils.IsAnchor(obj, TutorialAnchorKind.ButtonSecondBuilder))
            {
                _canSetStepIsDone = true;
                HidePopupAndFinish();
            }
            if (utils.IsAnchor(obj, TutorialAnchorKind.ButtonSecondResearcher))
            {
                _canSetStepIsDone = true;
                HidePopupAndFinish();
            }
        }

        public override void OnUIAction(UIActionKind kind, object obj)
        {
            if (kind == UIActionKind.TabClosed)
            {
                HidePopupAndFinish();
            }
        }

        private void HidePopupAndFinish()
        {
            TutorialSmallPopup.GetInstance().HideWithPosition(PopupPosition.HideUpper);
            Finish();
        }

        public override void Finish()
        {
            // Set first so the pending delayed arrow action sees the step as ended.
            _isFinished = true;

            if (_canSetStepIsDone)
            {
                SetStepDone(MiniTutorialKind.SecondBuilder);
            }

            arrow.Hide(true);
            base.Finish();
        }
    }
}
