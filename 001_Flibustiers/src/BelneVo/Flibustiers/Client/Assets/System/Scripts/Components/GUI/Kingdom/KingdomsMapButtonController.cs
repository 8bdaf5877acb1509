/*
 * Shows a HUD button only while the game is in the Kingdom state. Pressing it switches the game to
 * the KingdomsMap state. The switch raises a state change, and the listener registered in
 * OnInitialize then hides the button.
 */
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.State;

namespace BelneVo.Flibustiers.Client.Assets.System.Scripts.Components.GUI.Kingdom
{
    public class KingdomsMapButtonController : AHudControl
    {
        public KingdomsMapButtonController()
        {
        }

        bool ShowKingdomsMapButton { get; set; }

        protected override void OnInitialize()
        {
            // The subscription lives as long as _lifetime, and the direct call sets the initial
            // visibility from the current state.
            Game.Manager.ListenStateChanged(_lifetime, OnGameStateChanged);
            OnGameStateChanged();
        }

        void CheckVisibility()
        {
            gameObject.SetActive(ShowKingdomsMapButton);
        }

        public void OnGameStateChanged()
        {
            ShowKingdomsMapButton = Game.Manager.CurrentState == global::Flibustiers.Client.Assets.System.Scripts.Components.State.GameState.Kingdom;

            CheckVisibility();
        }

        public void OpenKingdomsMap()
        {
            // Once the state leaves Kingdom, OnGameStateChanged deactivates this button.
            Game.Manager.SwitchState(GameState.KingdomsMap);
        }
    }
}
