/*
 * HUD minimap button; clicking fetches the minimap tab by its window id and opens it.
 */
using System;
using Flibustiers.Client.Assets.System.Core;
using static Flibustiers.Client.Assets.System.Core.Game;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using UnityEngine;
using Random = UnityEngine.Random;

namespace GarvoBex.Client.Assets.Scripts.Components.GUI.Hud.Buttons
{
    public class HudButtonMinimap : AHudControl
    {
        /// <summary>
        /// There is nothing to bind or subscribe, so initialization does no work.
        /// </summary>
        protected override void OnInitialize()
        {
        }

        public void OpenMinimap()
        {
            UI.GetTab<MiniMapTab>(WindowId.MiniMap).Open();
        }
    }
}
