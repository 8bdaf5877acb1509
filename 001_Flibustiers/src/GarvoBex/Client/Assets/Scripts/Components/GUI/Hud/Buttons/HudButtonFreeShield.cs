/*
 * Binds the HUD free-shield button to the free-shield manager. The timer shows only while a free
 * shield cannot be applied, and each state change the manager reports rebinds both values for the
 * control's lifetime. Clicking opens the free shield popup.
 */
using Flibustiers.Client.Assets.System.Core;
using static Flibustiers.Client.Assets.System.Core.Game;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Scripts;
using Binding;

namespace GarvoBex.Client.Assets.Scripts.Components.GUI.Hud.Buttons
{
    /// <summary>
    /// Controller for FreeShield button on Hud.
    /// </summary>
    public class HudButtonFreeShield : AHudControl
    {
        [Bindable]
        private bool ShowFreeShieldTimer { get { return !Game.State.FreeShieldManager.CanApplyFreeShield; } }

        [Bindable]
        private string FreeShieldTimer { get { return Game.State.FreeShieldManager.Timer; } }

        protected override void OnInitialize()
        {
            // Subscribing before MakeBindReadyAndRebindAll means no change is missed between the
            // first bind and the subscription.
            Game.State.FreeShieldManager.SubscribeOnFreeChestStateChanged(_lifetime, RebindAll);
            MakeBindReadyAndRebindAll();
        }

        public void OpenFreeShield()
        {
            UI.OpenPopup(PopupId.FreeShieldPopup);
        }
    }
}
