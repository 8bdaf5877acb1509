/*
 * HUD button for quick watchtower navigation. Its icon is the minimap icon for the location type
 * of the navigation manager's fast filter, and it rebinds whenever that filter updates. One
 * handler opens the filter settings popup and another asks the manager to show the nearest
 * monster. The button is hidden while a tutorial is in progress.
 */
using System.Collections.Generic;
using Flibustiers.Client.Assets.System.Core;
using static Flibustiers.Client.Assets.System.Core.Game;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts;
using UnityEngine;
using BelneVo.Flibustiers.Common.Api;
using I2.Loc;
using BelneVo.Flibustiers.Common.Utils;
using Vector3 = UnityEngine.Vector3;
using Binding;

namespace MelteLio.GarvoBex.Client.Assets.Scripts.Components.GUI.Hud.Buttons
{
    public class HudButtonFastWatchTower : AHudControl
    {
        private List<WatchTowerObject> _invadersList = new List<WatchTowerObject>();

        [Bindable]
        private AsyncSprite Icon
        {
            // The icon is recomputed from the current fast filter on each rebind.
            get { return IconPreloader.LoadMinimapIcon(Game.State.WatchtowerNavigationManager.FastFilterRequest.GetFilterLocationType()); }
        }

        public void OpenSettingsPopup()
        {
            UI.OpenPopup(PopupId.WatchtowerFilterSettingsPopup);
        }

        public void ShowNearestMonster()
        {
            Game.State.WatchtowerNavigationManager.ShowNearestMonster();
        }

        protected override void OnInitialize()
        {
            Game.State.WatchtowerNavigationManager.ListenOnFastFilterUpdated(_lifetime, RebindAll);
            // Visibility is re-evaluated when the tutorial finishes and is also checked once at
            // start.
            TutorialManager.ListernOnTutorialFinished(_lifetime, CheckVisibility);
            CheckVisibility();
        }

        private void CheckVisibility()
        {
            gameObject.SetActive(!TutorialManager.TutorialInProgress);
        }
    }
}
