/*
 * Walks the player through the referral tab in up to three stages: the copy button, the loot area,
 * and finally the code input field, which is shown only while the citadel is at or below the
 * configured candidate level. Each stage moves on from the popup's Continue button or from a tap
 * on the lock overlay. Closing the tab or the UI finishes the step at any point and marks it done.
 */
using System;
using System.Collections.Generic;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using UnityEngine.EventSystems;
using Game = Flibustiers.Client.Assets.System.Core.Game;

namespace BelneVo.Flibustiers.Client.Assets.System.Scripts.Components.Tutorial
{
    public class MiniTutorialReferral : MiniTutorialStep
    {
        public MiniTutorialReferral(Lifetime lifetime)
            : base(lifetime)
        {
        }

        /// <summary>
        /// Only subscribes here; nothing appears until a ReferralTab is opened.
        /// </summary>
        public override void Start()
        {
            Game.UI.Manager.SubscribeOnTutorialAction(Lifetime, OnTutorialAction);
            Game.UI.Manager.SubscribeOnUIAction(Lifetime, OnUIAction);
        }

        public override void OnTutorialAction(object obj)
        {
        }

        /// <summary>
        /// Other OpenTab events match none of the branches and are ignored.
        /// </summary>
        public override void OnUIAction(UIActionKind kind, object obj)
        {
            //если мы открыли таб Referral
            if (kind == UIActionKind.OpenTab && obj is ReferralTab)
            {
                ProcessStep1(obj as ReferralTab);
                return;
            }
            
            // Both kinds of close end the step, however far the walkthrough had got.
            if (kind == UIActionKind.TabClosed)
            {
                Finish();
            }
            if (kind == UIActionKind.UIClosed)
            {
                Finish();
            }
        }

        private void ProcessStep1(ReferralTab tab)
        {
            // A tap on the lock overlay and the popup's Continue both lead to the same next stage.
            lockImage.OnClickLictener = (pointerData) => ProcessStep2(tab);
            lockImage.Lock();

            utils.TryFindButton(tab.transform, TutorialAnchorKind.ReferralCopy, ArrowDirection.ToDown, false);
            popup.ShowBigLocale("TutorialText_Referral1", new Dictionary<TutorialPopupAction, Action> { { TutorialPopupAction.Continue, () => ProcessStep2(tab) } },
                false);
        }

        private void ProcessStep2(ReferralTab tab)
        {
            lockImage.OnClickLictener = (pointerData) => ProcessStep3(tab);
            lockImage.Lock();

            utils.TryFindButton(tab.transform, TutorialAnchorKind.ReferralLoots, ArrowDirection.ToUp, false);
            TutorialBigPopup.GetInstance().SetStartIdleAnimation();
            popup.ShowBigLocale("TutorialText_Referral2", new Dictionary<TutorialPopupAction, Action> { { TutorialPopupAction.Continue, () => ProcessStep3(tab) } },
                false);
        }

        private void ProcessStep3(ReferralTab tab)
        {
            var gameConste = Game.Data.GetGameConsts();
            
            // For example, with ReferralCandidateCitadelLevel 5, a city at level 6 ends here,
            // while a city at level 5 sees the input stage.
            if (Game.State.City.CitadelLevel > gameConste.ReferralCandidateCitadelLevel)
            {
                Finish();
                return;
            }
            
            popup.Hide();
            // The small popup has no Continue action, so this last stage ends only on a tap of the
            // lock overlay or a close.
            lockImage.OnClickLictener = (pointerData) => Finish();
            lockImage.Lock();

            utils.TryFindButton(tab.transform, TutorialAnchorKind.ReferralInput, ArrowDirection.ToDown, false);
            popup.ShowSmallLocale("TutorialText_Referral3", PopupPosition.Upper);
        }

        /// <summary>
        /// Marks the step done before hiding the overlay, popup and arrow, so closing early also
        /// counts as completed.
        /// </summary>
        public override void Finish()
        {
            SetStepDone(MiniTutorialKind.Referral);
            lockImage.Hide();
            popup.Hide();
            arrow.Hide(false);
            base.Finish();
        }
    }
}
