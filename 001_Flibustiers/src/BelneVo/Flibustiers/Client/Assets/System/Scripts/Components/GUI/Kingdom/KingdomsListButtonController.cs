/*
 * Shows a HUD button only while the game is in the KingdomsMap state, and opens the kingdoms list
 * window when the button is pressed. A state-change listener tied to the control's lifetime
 * recomputes visibility each time the state changes.
 */
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.State;

namespace BelneVo.Flibustiers.Client.Assets.System.Scripts.Components.GUI.Kingdom
{
    public class KingdomsListButtonController : AHudControl
    {
        public KingdomsListButtonController()
        {
        }

        bool ShowKingdomsListButton { get; set; }

        protected override void OnInitialize()
        {
            // The listener ends with _lifetime, and the direct call sets visibility for whatever
            // state is current at initialization.
            Game.Manager.ListenStateChanged(_lifetime, OnGameStateChanged);
            OnGameStateChanged();
        }

        void CheckVisibility()
        {
            gameObject.SetActive(ShowKingdomsListButton);
        }

        public void OnGameStateChanged()
        {
            ShowKingdomsListButton = Game.Manager.CurrentState == global::Flibustiers.Client.Assets.System.Scripts.Components.State.GameState.KingdomsMap;

            CheckVisibility();
        }

        public void OpenKingdomsList()
        {
            // Opens tab index 0 of the KingdomsList window.
            var tab = Game.UI.GetTab(WindowId.KingdomsList, 0);
            tab.Open();
        }
    }
}
