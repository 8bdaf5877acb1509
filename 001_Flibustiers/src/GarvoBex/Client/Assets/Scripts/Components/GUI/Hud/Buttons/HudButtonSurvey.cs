/*
 * Shows the HUD survey button only if the state reports a survey at initialization; this class
 * never re-checks it. Clicking opens the survey popup.
 */
using Flibustiers.Client.Assets.System.Core;
using static Flibustiers.Client.Assets.System.Core.Game;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using UnityEngine;
using Binding;

namespace GarvoBex.Client.Assets.Scripts.Components.GUI.Hud.Buttons
{
    /// <summary>
    /// Controller for Survey button on Hud.
    /// </summary>
    public class HudButtonSurvey : AHudControl
    {

        [Bindable]
        private bool ShowSurvey { get { return State.HaveSurvey; } }

        protected override void OnInitialize()
        {
            CheckVisibility();
            MakeBindReadyAndRebindAll();
        }

        private void CheckVisibility()
        {
            gameObject.SetActive(ShowSurvey);
        }

        public void OpenSurvey()
        {
            UI.OpenPopup(PopupId.Survey);
        }
    }
}
