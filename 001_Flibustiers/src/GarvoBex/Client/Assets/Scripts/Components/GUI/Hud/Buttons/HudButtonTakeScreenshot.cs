/*
 * Debug-only HUD button: it is active only when Game.IsDebug is set, and its OpenTaskQueue handler
 * calls the screenshot manager's OnScreenshot with null.
 */
using Flibustiers.Client.Assets.System.Core;
using UnityEngine;

namespace GarvoBex.Client.Assets.Scripts.Components.GUI.Hud.Buttons
{
    /// <summary>
    /// Controller for Screenshot button on Hud. Only for debuging.
    /// </summary>
    public class HudButtonTakeScreenshot : AHudControl
    {
        protected override void OnInitialize()
        {
            CheckVisibility();
        }

        private void CheckVisibility()
        {
            gameObject.SetActive(Game.IsDebug);
        }

        public void OpenTaskQueue()
        {
            Game.State.ScreenshotManager.OnScreenshot(null);
        }
    }
}
