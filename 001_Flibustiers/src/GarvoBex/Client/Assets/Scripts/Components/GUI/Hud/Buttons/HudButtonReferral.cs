/*
 * Shows the HUD referral button only when no tutorial is in progress at initialization, and binds
 * whether its text appears from the screen aspect ratio. Clicking opens the referral tab.
 */
using Flibustiers.Client.Assets.System.Core;
using static Flibustiers.Client.Assets.System.Core.Game;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using UnityEngine;
using Binding;

namespace GarvoBex.Client.Assets.Scripts.Components.GUI.Hud.Buttons
{
    public class HudButtonReferral : AHudControl
    {
        [Bindable]
        private bool ShowButtonText { get { return (float)Screen.width / Screen.height >= 0.621118f; } }

        protected override void OnInitialize()
        {
            CheckVisibility();
            MakeBindReadyAndRebindAll();
        }

        private void CheckVisibility()
        {
            gameObject.SetActive(!TutorialManager.TutorialInProgress);
        }

        public void OpenReferral()
        {
            UI.GetTab(WindowId.Referral).Open();
        }
    }
}
