/*
 * Leads from the hero button to the weapon slot, then to the first equipment item's frame, and
 * ends on the item info tab once the player clicks the lock overlay. Start shows the first arrow
 * and hint, each tab opening moves the arrow on, and any other anchor click or tab ends the step.
 * Closing a UI is not handled, so it does not end the step. Finish marks ForgeCraft done, the same
 * kind the first craft step records.
 */
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Scripts.Components.GUI.Tabs;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;

namespace BelneVo.Flibustiers.Client.Assets.System.Scripts.Components.Tutorial
{
    public class MiniTutorialForgeCraft2 : MiniTutorialStep
    {
        public MiniTutorialForgeCraft2(Lifetime lifetime) : base(lifetime) { }

        public override void Start()
        {
            Game.UI.Manager.SubscribeOnTutorialAction(Lifetime, OnTutorialAction);
            Game.UI.Manager.SubscribeOnUIAction(Lifetime, OnUIAction);

            utils.TryFindButton(null, null, TutorialAnchorKind.ButtonHero, ArrowDirection.ToUp);
            popup.ShowSmallLocale("TutorialText_ForgeCraft3",  PopupPosition.Bottom);
        }
        #region IMiniTutorialStep

        public override void OnTutorialAction(object obj)
        {
            if (utils.IsAnchor(obj, TutorialAnchorKind.ButtonHero))
            {
                // Hide cause next arrow will be intercepted by Lock
                arrow.Hide(false);
                return;
            }

            // The weapon slot click needs no action here; the items tab that opens after it moves
            // the arrow on.
            if (utils.IsAnchor(obj, TutorialAnchorKind.ButtonWeaponSlot))
            {
                return;
            }
            Finish();
        }
        #endregion

        #region UIActions

        public override void OnUIAction(UIActionKind kind, object obj)
        {
            if (kind == UIActionKind.TabOpened)
            {
                if (obj is Hero_DollTab)
                {
                    ProcessHero_DollTab(obj as Hero_DollTab);
                    return;
                }
                if (obj is Equipment_ItemsTab)
                {
                    ProcessEquipment_ItemsTab(obj as Equipment_ItemsTab);
                    return;
                }
                if (obj is Equipment_ItemInfoTab)
                {
                    ProcessEquipment_ItemInfoTab(obj as Equipment_ItemInfoTab);
                    return;
                }

                Finish();
            }
        }
        #endregion

        #region TabProcessing

        private void ProcessHero_DollTab(Hero_DollTab tab)
        {
            utils.TryFindButton(tab.transform, TutorialAnchorKind.ButtonWeaponSlot, ArrowDirection.ToUp);
        }

        private void ProcessEquipment_ItemsTab(Equipment_ItemsTab tab)
        {
            // Takes the first item widget in the tab and waits until its "Frame" child exists
            // before aiming the arrow at it.
            var item = tab.transform.GetComponentInChildren<Equipment_ItemWidget>();
            WaitForTrueThenAction(() => item.transform.Find("Frame")!=null, 
                () =>
                {
                    var frame = item.transform.Find("Frame");
                    utils.SetArrowToTarget(frame.transform, null, false, ArrowDirection.ToUp);
                });
        }

        /// <summary>
        /// Hides the arrow and locks the screen; a click on the lock hides it and ends the step.
        /// </summary>
        private void ProcessEquipment_ItemInfoTab(Equipment_ItemInfoTab tab)
        {
            arrow.Hide(false);
            lockImage.Lock();
            lockImage.OnClickLictener = (PointerEventData data) =>
            {
                lockImage.Hide();
                Finish();
            };
            popup.ShowSmallLocale("TutorialText_ForgeCraft4", PopupPosition.Bottom);
        }
        #endregion
        public override void Finish()
        {
            SetStepDone(MiniTutorialKind.ForgeCraft);
            arrow.Hide(false);
            popup.Hide();
            base.Finish();
        }
    }
}
