/*
 * Runs the VIP mini tutorial. If the inventory holds a one-day VIP card, the step applies that
 * card on the server, waits for the top-window layer to clear and opens the VIP level-up window.
 * After that, UI events drive the step. Opening the level-up window shows a big unlocked popup,
 * and closing it opens the VIP status tab. That tab gets a second popup plus the click lock, and a
 * click there (or on the small popup's button) backs out of the UI. Closing the tab or pressing
 * the claim level-up anchor ends the step.
 */
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using DG.Tweening;

namespace BelneVo.Flibustiers.Client.Assets.System.Scripts.Components.Tutorial
{
    public class MiniTutorialVip : TutorialStep
    {
        public MiniTutorialVip(Lifetime lifetime) : base(lifetime)
        {
        }

        private bool CanStart()
        {
            // Get yields an amount, and any non-zero value lets the step run; with zero, Start
            // finishes at once without calling the server.
            var card = Game.State.Inventory.Get("CardVipTime_1d");
            return card != 0;
        }

        public override void Start()
        {
            if (!CanStart())
            {
                Finish();
                return;
            }

            Game.Rpc.ApplyItem(new InventoryItemId { Id = "CardVipTime_1d" })
                .Then(res =>
                {
                    Game.CoroutineProvider.StartCoroutine(WaitAndShowLevelUp());
                });

            Game.UI.Manager.SubscribeOnTutorialAction(Lifetime, OnTutorialAction);
            Game.UI.Manager.SubscribeOnUIAction(Lifetime, OnUIAction);
        }

        private IEnumerator WaitAndShowLevelUp()
        {
            // Polls once per frame while the top-window layer is active in the hierarchy, so the
            // level-up window opens only after whatever is on top has gone.
            while (Game.UI.TopWindows.gameObject.activeInHierarchy)
            {
                yield return null;
            }
            var window = Game.UI.GetTopWindow<VipLevelUpWindow>(WindowId.VipLevelUp);
            // The window is filled with the VIP state read after the RPC result arrived.
            window.Open(Game.State.VipStatusManager.GetState());
        }

        public override void OnTutorialAction(object obj)
        {
            if (utils.IsAnchor(obj, TutorialAnchorKind.ButtonClaimLevelUp))
            {
                Finish();
            }
        }

        public override void OnUIAction(UIActionKind kind, object obj)
        {
            if (kind == UIActionKind.TopWindowOpened && obj is VipLevelUpWindow)
            {
                popup.ShowBigLocaleNoLock("CampaignTut14_Text");
            }
            if (kind == UIActionKind.TopWindowClosed && obj is VipLevelUpWindow)
            {
                Game.UI.GetTab<VipStatus_Tab>(WindowId.VipStatusInfo).Open();
            }

            if (kind == UIActionKind.TabOpened && obj is VipStatus_Tab)
            {
                // Both the small popup's button (one shot) and a click on the lock image lead to
                // OnClickInVipWindow.
                TutorialSmallPopup.GetInstance().OnButtonClickOneShotAction = OnClickInVipWindow;
                popup.ShowBigLocaleNoLock("CampaignTut15_Text");
                lockImage.Lock();
                lockImage.OnClickLictener = data => { OnClickInVipWindow(); };
            }
            if (kind == UIActionKind.TabClosed && obj is VipStatus_Tab)
            {
                Finish();
            }
        }

        private void OnClickInVipWindow()
        {
            lockImage.Hide();
            Game.UI.Manager.Back(true);
            Game.UI.Manager.Back(true);
            // The lock image is a shared singleton that keeps its listener after Hide, so the
            // listener is cleared here.
            lockImage.OnClickLictener = null;
        }

        private void ProcessVipStatusTab(VipStatus_Tab tab)
        {
            var scrollRect = tab.GetComponent<UnityEngine.UI.ScrollRect>();
            if (scrollRect != null)
            {
                // Normalized position 0 is the bottom of the scroll area; the scroll animates
                // there over half a second.
                scrollRect.DOVerticalNormalizedPos(0, 0.5f);
            }
        }
    }
}
